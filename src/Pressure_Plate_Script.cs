/*
 * Opens a gate while something rests on the plate. A push disables the gate collider, fades the
 * gate materials toward black and squashes the button. A release restores all three. The plate
 * finds the gate two parents up and Button_Group under its own parent. Pushes by objects whose
 * name does not contain "Crate" are counted, and two or more counted at once unlock achievement
 * 21.
 */
using UnityEngine; 

public class Pressure_Plate_Script : MonoBehaviour {
  bool buttonPushed = false;
  /// <summary>
  /// Remembers whether the current push was counted, so that the exit takes back only what was
  /// added.
  /// </summary>
  bool pushCounted;
  Collider gateCollider;
  Transform buttonGroupTransform;
  float currentButtonScale;
  float pushedButtonScale = 0.3f;

  Material mainGateMaterial;
  Material lowerGlowMaterial;
  float lerpValue = 1f;

	void Start () {
    gateCollider = transform.parent.parent.Find("Gate_Main_Group/gate_collider").collider;

    mainGateMaterial = transform.parent.parent.Find("Gate_Main_Group/Gate_Scale_Group/Main_Gate").renderer.material;
    lowerGlowMaterial = transform.parent.parent.Find("Gate_Main_Group/Gate_Scale_Group/Lower_Glow").renderer.material;

    buttonGroupTransform = transform.parent.Find("Button_Group");
    currentButtonScale = buttonGroupTransform.localScale.y;
	}

  void FixedUpdate(){
    if(InGame_Script.levelSuccess || InGame_Script.gamePaused) return;
    // Each step moves a tenth-scaled fraction of the remaining distance toward the target. At a
    // 0.02 fixed step, the scale closes 20% of the gap and the colour closes 16%. Both freeze
    // while the game is paused or the level is won.
    if(buttonPushed){
      currentButtonScale = Mathf.Lerp(currentButtonScale,pushedButtonScale,Time.fixedDeltaTime*10f);

      lerpValue = Mathf.Lerp(lerpValue, 0f, Time.fixedDeltaTime * 8f);
      mainGateMaterial.SetColor("_Color", new Color(lerpValue, lerpValue, lerpValue, 1));
      lowerGlowMaterial.SetColor("_Color", new Color(lerpValue, lerpValue, lerpValue, 1));
    }else{
      currentButtonScale = Mathf.Lerp(currentButtonScale,1f,Time.fixedDeltaTime*10f);

      lerpValue = Mathf.Lerp(lerpValue, 1f, Time.fixedDeltaTime * 8f);
      mainGateMaterial.SetColor("_Color", new Color(lerpValue, lerpValue, lerpValue, 1));
      lowerGlowMaterial.SetColor("_Color", new Color(lerpValue, lerpValue, lerpValue, 1));
    }
    buttonGroupTransform.localScale = new Vector3(buttonGroupTransform.localScale.x,currentButtonScale,buttonGroupTransform.localScale.z);
  }

  void OnTriggerEnter(Collider other){
    // Triggers are ignored unless the camera is zoomed in, the playing state.
    if(Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN) return;

    if(!buttonPushed){
      pushCounted = !(other.name.Contains("Crate"));
      if(pushCounted){
        Ach_Script.numButtonsPressed++;
      }
      PushButton();
      
    }
  }

  /// <summary>
  /// Enter is ignored outside ZOOM_IN. Stay therefore repeats the push check, so an object already
  /// on the plate when zoom-in finishes still presses it.
  /// </summary>
  void OnTriggerStay(Collider other){
    if(Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN) return;

    if(!buttonPushed){
      pushCounted = !(other.name.Contains("Crate"));
      if(pushCounted){
        Ach_Script.numButtonsPressed++;
      }
      PushButton();
     }
  }

  void OnTriggerExit(Collider other){
    if(Camera_Script.cameraState != (int) Camera_Script.states.ZOOM_IN) return;

    if(buttonPushed){
      // Only the push that was counted is taken back, whichever object leaves.
      if(pushCounted){
        Ach_Script.numButtonsPressed--;
      }
      ReleaseButton();
    }
  }

  void PushButton(){
    gateCollider.enabled = false;
    buttonPushed = true;
    Sound_Manager_Script.instance.PlaySound(soundsList.pressurePlate);
    // The counter reaches 2 only when two plates are held at the same time by non-crate objects.
    if(InGame_Script.loadedFromMenu && !Ach_Script.achUnlocked[21] && Ach_Script.numButtonsPressed >=2){Ach_Script.instance.UnlockAchievement(21);}
  }

  void ReleaseButton(){
    gateCollider.enabled = true;
    buttonPushed = false;
    Sound_Manager_Script.instance.PlaySound(soundsList.pressurePlateReverse);
  }
}
