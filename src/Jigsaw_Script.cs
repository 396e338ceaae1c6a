/*
 * Runs a sliding-tile jigsaw screen: a 4x3 grid holds 11 textured pieces and one empty slot, and
 * the player slides pieces by dragging with the mouse or with arrow/WASD keys, beside back, help,
 * reshuffle and save-image buttons. sequenceArray is the single source of the layout (slot to
 * piece number, 0 for the gap); SetArrays derives partsIndices and each Piece's
 * index/blockX/blockY from it, and SetTransforms places the pieces from those. Initialize builds
 * the puzzle state, shuffling or restoring the order held per zone in GameControler_Script, and
 * BackButton writes the order back. Update lets the help and download overlays take all input
 * first, then handles buttons and keyboard focus, then runs either dragging or the completion
 * animation staged by jigsawCompleteStatus (0 playing, 10 just solved, 20 fading in, 30 finished).
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Jigsaw_Script : MonoBehaviour {
	
	/// <summary>
	/// Resting scale of the help button visual; ButtonDance pulses it above this value until help
	/// has been dismissed or all pieces are collected.
	/// </summary>
	private const float SCALE_HELP = 0.4f;
	private const float SCALE_DOWN_FACTOR = 0.3f;
	/// <summary>
	/// Turns a mouse drag in pixels into local units by dividing by screen height, so a drag of a
	/// quarter of the screen height gives 20/4 = 5 units, one full pieceWidth.
	/// </summary>
	private const float PIECES_MOVE_FACTOR = 20.0f;
	
	/// <summary>
	/// Order matters: doButtonAction treats slots 0 to 3 as back, help, shuffle and save, and
	/// GetKeyInputs navigates them as a vertical stack in that order.
	/// </summary>
	public Transform[] buttonTlist;
	public Camera cam;
	public MenuSelect_Script menuSelectScript_H;
	private ActiveButton activeButton;
	/// <summary>
	/// The Visual_Group child of each entry in buttonTlist, same order; only these are wobbled by
	/// ButtonDance, so the hit colliders stay put.
	/// </summary>
	private Transform[] allButtonVTlist;
	
	/// <summary>
	/// True while the help button should keep pulsing to draw attention.
	/// </summary>
	private bool helpButtonScale = true;
	private int jigsawCompleteStatus;
	/// <summary>
	/// The persisted solved flag for the current zone; it decides whether the save button is shown
	/// and whether SolveText appears.
	/// </summary>
	private bool jigsawCompleted;
	
	public Texture[] zoneImages;
	private int numPiecesX = 4;
	private int numPiecesY = 3;
	private float pieceWidth = 5.0f;
	private float pieceHeight = 5.0f;
	/// <summary>
	/// Overwritten in SetInitialArrays with numPiecesX*numPiecesY - 1, so 11 for the 4x3 grid.
	/// </summary>
	private int numPieces = 11;
	
	/// <summary>
	/// Indexed [column][row], both 0-based, holding the piece number in that cell or 0 for the gap;
	/// rebuilt from sequenceArray by SetArrays.
	/// </summary>
	private int[][] partsIndices;
	public Piece[] allPieces;
	/// <summary>
	/// Row-major, 12 entries: slot s holds piece number 1 to 11 or 0. The puzzle is solved when
	/// slot s holds s+1 for the first 11 slots, which leaves 0 in the last.
	/// </summary>
	private int[] sequenceArray;
	
	/// <summary>
	/// Chooses the zone tables (1 to 3, and 4 for the hard-zone data), the image in
	/// zoneImages[zoneNumber-1], and the achievement unlocked on solving.
	/// </summary>
	public static int zoneNumber = 1;
	public Texture missingPieceA;
	public Texture missingPieceB;
	
	/// <summary>
	/// Set by SetMaterials when every level of the zone has its image collected; only then does
	/// Update allow pieces to move.
	/// </summary>
	private bool allPiecesCollected;
	
	/// <summary>
	/// True while no press is in progress; SaveInitialValues clears it on the first frame of a
	/// press and MovePieces sets it back on release.
	/// </summary>
	private bool firstTimeMouseDown = true;
	private bool helpInFront;
	
	private bool downloadingImageInFront;
	private WWW www;
	
	/// <summary>
	/// Keyboard focus; buttonType 1 with buttonIndex 0 to 3 is a button, while buttonType 2 with
	/// buttonIndex 100 means focus is on the puzzle.
	/// </summary>
	private ActiveButton highlightedButton;
	private Vector3 prevMousePosition;
	/// <summary>
	/// True while arrow keys slide pieces rather than moving focus between buttons.
	/// </summary>
	private bool keysOnPuzzle;
	
	private bool jigsawSelectable;

	// Use this for initialization
	void Start () {
		activeButton = null;
		SetButtonsAccordingToAspectRatio();
		allButtonVTlist = new Transform[buttonTlist.Length];
		for(int i = 0; i<buttonTlist.Length; i++){
			// Each button's Visual_Group is looked up as a sibling under the button's parent.
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		prevMousePosition = new Vector3(0.0f, 0.0f, 0.0f);
		// Keyboard focus starts on the back button.
		highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale, 1, 0);
	}
	
	void Update () {
		print (Jigsaw_Script.zoneNumber);
		// The help overlay is modal: a click or Escape parks it at y=1000, and the return keeps
		// the same click from also reaching the buttons this frame.
		if(helpInFront){
			if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape)){
				transform.Find("helpFG").localPosition = new Vector3(transform.Find("helpFG").localPosition.x, 1000.0f, transform.Find("helpFG").localPosition.z);
				helpInFront = false;
				// Fixing the help scale and clearing helpButtonScale stops ButtonDance from
				// pulsing it again.
				transform.Find("JigsawHelp/Visual_Group/Visual").localScale = new Vector3(SCALE_HELP, SCALE_HELP, 1.0f);
				helpButtonScale = false;
			}
			return;
		}
		// The busy overlay spins its icon at 140 degrees per second; Escape disposes the request,
		// and SaveToCameraRoll checks this flag after the request and skips the result once it is
		// cleared here.
		if(downloadingImageInFront){
			transform.Find("Busy_Group/icon").Rotate(0.0f, 0.0f, Time.deltaTime*140.0f);
			if(Input.GetKeyDown(KeyCode.Escape) && www != null){
				www.Dispose();
				www = null;
				transform.Find("Busy_Group").localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
				downloadingImageInFront = false;
			}
			return;
		}
		print("allPiecesCollected : " + allPiecesCollected + " -- jigsawSelectable :" + jigsawSelectable);
		// Keyboard control of the puzzle is dropped while it cannot be played or is animating its
		// completion.
		if(jigsawCompleteStatus != 0 || !allPiecesCollected){
			jigsawSelectable = false;
			keysOnPuzzle = false;
		}
		// Buttons and key navigation work only while playing (0) or finished (30), so not during
		// the fade stages 10 and 20.
		if(jigsawCompleteStatus == 0 || jigsawCompleteStatus == 30){
			getButtonClicks();
			// Started afresh each frame; its code up to the first yield runs right away, inside
			// this Update.
			StartCoroutine(GetKeyInputs());
			// The first Escape moves focus from the puzzle back to the back button; only an Escape
			// with focus on a button leaves the screen.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(keysOnPuzzle){
					keysOnPuzzle = false;
					if(highlightedButton != null && highlightedButton.buttonT.name == "piece"){
						highlightedButton.resetScale();
						highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale, 1, 0);
						highlightedButton.growScaleHighlight(0);
					}
				}
				else{
					BackButton();
				}
			}
		}
		ButtonDance();
		
		// A completion in progress takes priority, so pieces cannot be moved during the fade.
		if(jigsawCompleteStatus > 0){
			completedShashka();
		}
		else if(allPiecesCollected){
			jigsawSelectable = true;
			MovePieces();
		}
	}
	
	/// <summary>
	/// Press picks the button under the cursor (with several matches the last one wins), holding
	/// grows it while the cursor stays over it and shrinks it when the cursor leaves, and release
	/// over the same button fires its action.
	/// </summary>
	void getButtonClicks(){
		if(Input.GetMouseButtonDown(0)){
			activeButton = null;
			for(int i = 0; i<buttonTlist.Length; i++){
				if(buttonClicked(buttonTlist[i])){
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
		}
		if(activeButton != null){
			if(buttonClicked(activeButton.buttonT)){
				activeButton.growScale(0);
			}
			else{
				activeButton.resetScale();
			}
		}
		if(Input.GetMouseButtonUp(0)){
			if(activeButton != null){
				if(buttonClicked(activeButton.buttonT)){
					GameControler_Script.instance.PlayTapSound();
					doButtonAction(activeButton.buttonIndex);
				}
				activeButton.resetScale();
				activeButton = null;
			}
		}
	}
	
	/// <summary>
	/// Compares only names of the first collider hit, so any object named like the button counts as
	/// a hit on it.
	/// </summary>
	bool buttonClicked(Transform b){
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		
		if (Physics.Raycast(ray, out hit)){
			if(hit.transform.name == b.name){
				return true;
			}
			else{
				return false;
			}
		}
		else{
			return false;
		}
	}
	
	/// <summary>
	/// Index 0 goes back, 1 shows help, 2 reshuffles, 3 downloads and saves the zone image.
	/// </summary>
	void doButtonAction(int index){
		if(index == 0){
			BackButton();
		}
		else if(index == 1){
			print("Help Clicked in Jigsaw Screen");
			AnalyticsManager.logEvent("Help Clicked in Jigsaw Screen");
			transform.Find("helpFG").localPosition = new Vector3(transform.Find("helpFG").localPosition.x, 0.0f, transform.Find("helpFG").localPosition.z);
			helpInFront = true;
		}
		else if(index == 2){
            print("Re-Shuffle in Jigsaw Screen for Zone " + zoneNumber);
            AnalyticsManager.logEvent("Re-Shuffle in Jigsaw Screen for Zone " + zoneNumber);
			Randomize();
		}
		else if(index == 3){
			print("Save to Camera Roll in Jigsaw Screen for Zone " + zoneNumber);
			AnalyticsManager.logEvent("Save to Camera Roll in Jigsaw Screen for Zone " + zoneNumber);
			StartCoroutine("SaveToCameraRoll");
		}
	}
	/// <summary>
	/// Shows the busy overlay, downloads the wallpaper for this screen size, encodes it as PNG and
	/// hands it to the Android gallery binding, with short waits so each status text can be read.
	/// </summary>
	IEnumerator SaveToCameraRoll(){
		downloadingImageInFront = true;
		transform.Find("Busy_Group").localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.JigsawDownloading] + "...";
		www = new WWW(GetURL());
        yield return www;
		
		// False here when Escape cancelled the download during the wait, in which case nothing
		// more is shown.
		if(downloadingImageInFront){
			print(www.error);
			if(www.error != null){
				transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.JigsawErrorConnecting];
				yield return new WaitForSeconds(3);
				transform.Find("Busy_Group").localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
				downloadingImageInFront = false;
			}
			else{
				byte[] imageBytes = www.texture.EncodeToPNG();
				transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.JigsawSavingToGallery] + "...";
				yield return new WaitForSeconds(0.2f);
				// Zones 3 and 4 swap numbers in the file name, the same mapping GetURL uses.
				int newZoneNumber = zoneNumber;
				if(newZoneNumber == 3){newZoneNumber = 4;}
				else if(newZoneNumber == 4){newZoneNumber = 3;}
				AndroidDialogAndToastBinding.instance.StoreImageToGallery(imageBytes, "LostTwinsWallpapers", "LostTwins_" + newZoneNumber + ".png");
				transform.Find("Busy_Group/text").GetComponent<UILabel>().text = Localization_Script.instance.menuStrings[(int)menuKeys.JigsawSavedGallery];
				yield return new WaitForSeconds(2.5f);
				transform.Find("Busy_Group").localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
				downloadingImageInFront = false;
				AnalyticsManager.logEvent("Image Saved to Camera Roll for Zone " + zoneNumber);
			}
		}
	}
	/// <summary>
	/// Picks a size: any side above 1280 pixels gives 1536x2048; otherwise an aspectRatio of 1.4 to
	/// 1.6 gives 640x960, below 1.4 gives 768x1024, above 1.6 gives 640x1136. A 1080x1920 screen
	/// takes the first case.
	/// </summary>
	string GetURL(){
		string res = "640x1136";
		if(Screen.width > 1280 || Screen.height > 1280){
			res = "1536x2048";
		}
		else if(MenuSelect_Script.aspectRatio >= 1.4f && MenuSelect_Script.aspectRatio <= 1.6f){
			res = "640x960";
		}
		else if(MenuSelect_Script.aspectRatio < 1.4f){
			res = "768x1024";
		}
		else if(MenuSelect_Script.aspectRatio > 1.6f){
			res = "640x1136";
		}
        int newZoneNumber = zoneNumber;
		if(newZoneNumber == 3){newZoneNumber = 4;}
		else if(newZoneNumber == 4){newZoneNumber = 3;}
		string fullUrl = "http://wallpapers.example/LT_Data/wallpaper_" + res + "_" + newZoneNumber;
		print(fullUrl);
		return fullUrl;
	}
	/// <summary>
	/// Shifts each of the four buttons along x by aspectFactor*10, run once from Start.
	/// </summary>
	void SetButtonsAccordingToAspectRatio(){
		Transform t;
		t = transform.Find("JigsawBack").transform;
		t.localPosition = new Vector3(t.localPosition.x + MenuSelect_Script.aspectFactor*10.0f, t.localPosition.y, t.localPosition.z);
		t = transform.Find("JigsawHelp").transform;
		t.localPosition = new Vector3(t.localPosition.x + MenuSelect_Script.aspectFactor*10.0f, t.localPosition.y, t.localPosition.z);
		t = transform.Find("JigsawShuffle").transform;
		t.localPosition = new Vector3(t.localPosition.x + MenuSelect_Script.aspectFactor*10.0f, t.localPosition.y, t.localPosition.z);
		t = transform.Find("JigsawSave").transform;
		t.localPosition = new Vector3(t.localPosition.x + MenuSelect_Script.aspectFactor*10.0f, t.localPosition.y, t.localPosition.z);
	}
	
	/// <summary>
	/// Each button samples Perlin noise at a time offset of frequency*i (0.2 apart for four
	/// buttons) so they wobble out of step; n1 and n2 stay within about ±0.2, giving ±0.1 offset,
	/// ±10 degrees of roll and a scale from 0.9 to 1.1.
	/// </summary>
	void ButtonDance(){
		float n1;
		float n2;
		float frequency = 1.0f / (allButtonVTlist.Length + 1);
		for(int i = 0; i<allButtonVTlist.Length; i++){
			n1 = (Mathf.PerlinNoise(((Time.time*0.7f)+frequency*i), 0.0f) - 0.5f) * 0.4f;
			n2 = (Mathf.PerlinNoise(0.0f, ((Time.time*0.7f)+frequency*i)) - 0.5f) * 0.4f;
			
			allButtonVTlist[i].localPosition = new Vector3(n1*0.5f,n2*0.5f,0);
			allButtonVTlist[i].localEulerAngles = new Vector3(0, 0, n1*50);
			allButtonVTlist[i].localScale = new Vector3((n1/2) + 1,(n2/2) + 1,1);
		}
		if(helpButtonScale){
			// The help visual pulses between 0.4 and 0.52 three times per second of sine phase.
			n1 = SCALE_HELP + 0.12f*Mathf.Abs(Mathf.Sin(Time.time*3));
			transform.Find("JigsawHelp/Visual_Group/Visual").localScale = new Vector3(n1, n1, 1.0f);
		}
	}
	/// <summary>
	/// Texture tiles depend on the piece's own number, not its slot, so each piece keeps its part
	/// of the picture wherever it sits. Uncollected pieces show a checkerboard of two placeholder
	/// textures by current block parity, so blockX/blockY must already be set by SetArrays.
	/// </summary>
	void SetMaterials(){
		int i = 0;
		float widthFactor = 1.0f/numPiecesX;
		float heightFactor = 1.0f/numPiecesY;
		float xOffset = 0.0f;
		float yOffset = 0.0f;
		bool piecePresent = true;
		int numPiecesPresent = 0;
		for(i = 0;i<numPieces;i++){
			piecePresent = true;
			if(zoneNumber == 1 && !GameControler_Script.levelsZone1[i].imageCollected){piecePresent = false;}
			if(zoneNumber == 2 && !GameControler_Script.levelsZone2[i].imageCollected){piecePresent = false;}
			if(zoneNumber == 3 && !GameControler_Script.levelsZone3[i].imageCollected){piecePresent = false;}
			if(zoneNumber == 4 && !GameControler_Script.levelsZoneHard1[i].imageCollected){piecePresent = false;}
			if(piecePresent){
				numPiecesPresent++;
				xOffset = ((i%numPiecesX)*widthFactor);
				// UV origin is at the bottom, so rows are counted from the end: piece 1 (i=0) gets
				// (11-0)/4 = 2 rows up, offset 2/3; piece 9 (i=8) gets 3/4 = 0, offset 0.
				yOffset = (((numPiecesX*numPiecesY - 1) - i)/numPiecesX)*heightFactor;
				allPieces[i].myTransform.renderer.material.mainTextureScale = new Vector2(widthFactor, heightFactor);
				allPieces[i].myTransform.renderer.material.mainTextureOffset = new Vector2(xOffset, yOffset);
				allPieces[i].myTransform.renderer.material.mainTexture = zoneImages[zoneNumber-1];
			}
			else{
				allPieces[i].myTransform.renderer.material.mainTextureScale = new Vector2(1, 1);
				allPieces[i].myTransform.renderer.material.mainTextureOffset = new Vector2(0, 0);
				if((allPieces[i].blockX % 2 == 0 && allPieces[i].blockY %2 == 0) || (allPieces[i].blockX % 2 != 0 && allPieces[i].blockY %2 != 0)){
					allPieces[i].myTransform.renderer.material.mainTexture = missingPieceA;
				}
				else{
					allPieces[i].myTransform.renderer.material.mainTexture = missingPieceB;
				}
			}
		}
		// With all 11 collected the shuffle button appears and SolveText is shown unless the zone
		// was already solved; otherwise CollectAllText is shown instead and pieces stay locked.
		if(numPiecesPresent >= numPieces){
			transform.Find("JigsawShuffle").localPosition = new Vector3(transform.Find("JigsawShuffle").localPosition.x, 1.0f, transform.Find("JigsawShuffle").localPosition.z);
			transform.Find("CollectAllText").localPosition = new Vector3(transform.Find("CollectAllText").localPosition.x, 1000.0f, transform.Find("CollectAllText").localPosition.z);
			if(jigsawCompleted){
				transform.Find("SolveText").localPosition = new Vector3(transform.Find("SolveText").localPosition.x, 1000.0f, transform.Find("SolveText").localPosition.z);
			}
			else{
				transform.Find("SolveText").localPosition = new Vector3(transform.Find("SolveText").localPosition.x, 8.8f, transform.Find("SolveText").localPosition.z);
			}
			allPiecesCollected = true;
		}
		else{	//not enough pieces
			transform.Find("JigsawShuffle").localPosition = new Vector3(transform.Find("JigsawShuffle").localPosition.x, 1000.0f, transform.Find("JigsawShuffle").localPosition.z);
			transform.Find("CollectAllText").localPosition = new Vector3(transform.Find("CollectAllText").localPosition.x, 0.0f, transform.Find("CollectAllText").localPosition.z);
			transform.Find("SolveText").localPosition = new Vector3(transform.Find("SolveText").localPosition.x, 1000.0f, transform.Find("SolveText").localPosition.z);
			allPiecesCollected = false;
		}
		transform.Find("JigsawGroup/main").renderer.material.mainTexture = zoneImages[zoneNumber-1];
	}
	
	/// <summary>
	/// Resets to the solved order, sizes partsIndices to 4 columns by 3 rows and binds piece n to
	/// the child JigsawGroup/gn/piece.
	/// </summary>
	void SetInitialArrays(){
		int i = 0;
		
		sequenceArray = new int[]{1,2,3,4,	5,6,7,8,	9,10,11,0};
		numPieces = numPiecesX*numPiecesY - 1;
		partsIndices = new int[numPiecesX][];
		for(i = 0; i<numPiecesX; i++){
			partsIndices[i] = new int[numPiecesY];
		}
		allPieces = new Piece[numPieces];
		for(i = 0;i<numPieces;i++){
			allPieces[i] = new Piece();
			allPieces[i].myTransform = transform.Find("JigsawGroup/g" + (i+1) + "/piece");
			allPieces[i].originalIndex = i + 1;
		}
	}
	
	/// <summary>
	/// Example: sequenceArray[5] = 7 sets partsIndices[1][1] = 7 and gives piece 7 index 6, blockX
	/// 2, blockY 2, all 1-based. The gap slot is skipped, so no Piece points at it.
	/// </summary>
	void SetArrays(){
		int i = 0;
		int j = 0;
		
		for(j = 0; j<numPiecesY; j++){
			for(i = 0; i<numPiecesX; i++){
				partsIndices[i][j] = sequenceArray[j*numPiecesX + i];
			}
		}
		
		for(i = 0; i<numPieces + 1; i++){
			if(sequenceArray[i] != 0){
				allPieces[sequenceArray[i] - 1].index = i + 1;
				allPieces[sequenceArray[i] - 1].blockX = (i % numPiecesX) + 1;
				allPieces[sequenceArray[i] - 1].blockY = (i / numPiecesX) + 1;
			}
		}
	}
	
	/// <summary>
	/// Centres the grid on the parent: max_posX = 2.5*3 = 7.5 and max_posY = 2.5*2 = 5, so blockX 1
	/// to 4 map to x -7.5 to 7.5 and blockY 1 to 3 map to y 5 to -5. The parent gN node moves, not
	/// the piece itself.
	/// </summary>
	void SetTransforms(){
		int i = 0;
		float posX = 0.0f;
		float posY = 0.0f;
		float max_posX = (pieceWidth/2)*(numPiecesX - 1);
		float max_posY = (pieceHeight/2)*(numPiecesY - 1);
		for(i = 0; i<numPieces; i++){
			posX = (allPieces[i].blockX - 1)*pieceWidth - max_posX;
			posY = -(allPieces[i].blockY - 1)*pieceHeight + max_posY;
			allPieces[i].myTransform.parent.localPosition = new Vector3(posX, posY, 0);
		}
	}
	
	/// <summary>
	/// Drops the first character, so "g7" gives 7; a remainder that does not parse leaves 0.
	/// </summary>
	int GetPartNumber(string transformName){
		string partNumberString = transformName.Substring(1, transformName.Length - 1);
		int partNumber = 0;
		Int32.TryParse(partNumberString, out partNumber);
		return partNumber;
	}
	/// <summary>
	/// Because block coordinates are 1-based, partsIndices[blockX] is the column to the right and
	/// [blockX-2] the column to the left. With one gap only, at most one branch matches, leaving
	/// currentMovementIndex 0 when no neighbour is empty.
	/// </summary>
	void CanBeMoved(Piece tempPiece){
		currentMovementIndex = 0;
		//RIGHT
		if(tempPiece.blockX < numPiecesX && partsIndices[tempPiece.blockX][tempPiece.blockY - 1] == 0){
			startPos = new Vector2(tempPiece.myTransform.parent.localPosition.x, tempPiece.myTransform.parent.localPosition.y);
			endPos = new Vector2(tempPiece.myTransform.parent.localPosition.x + pieceWidth, tempPiece.myTransform.parent.localPosition.y);
			currentMovementIndex = 1;
		}
		//TOP
		if(tempPiece.blockY > 1 && partsIndices[tempPiece.blockX - 1][tempPiece.blockY - 2] == 0){
			startPos = new Vector2(tempPiece.myTransform.parent.localPosition.x, tempPiece.myTransform.parent.localPosition.y);
			endPos = new Vector2(tempPiece.myTransform.parent.localPosition.x, tempPiece.myTransform.parent.localPosition.y + pieceHeight);
			currentMovementIndex = 2;
		}
		//LEFT
		if(tempPiece.blockX > 1 && partsIndices[tempPiece.blockX - 2][tempPiece.blockY - 1] == 0){
			startPos = new Vector2(tempPiece.myTransform.parent.localPosition.x, tempPiece.myTransform.parent.localPosition.y);
			endPos = new Vector2(tempPiece.myTransform.parent.localPosition.x - pieceWidth, tempPiece.myTransform.parent.localPosition.y);
			currentMovementIndex = 3;
		}
		//BOTTOM
		if(tempPiece.blockY < numPiecesY && partsIndices[tempPiece.blockX - 1][tempPiece.blockY] == 0){
			startPos = new Vector2(tempPiece.myTransform.parent.localPosition.x, tempPiece.myTransform.parent.localPosition.y);
			endPos = new Vector2(tempPiece.myTransform.parent.localPosition.x, tempPiece.myTransform.parent.localPosition.y - pieceHeight);
			currentMovementIndex = 4;
		}
		
	}
	private Vector2 startPos;
	private Vector2 endPos;
	
	/// <summary>
	/// Set by CanBeMoved and read by SetArraysAgain to find the gap's slot.
	/// </summary>
	private int currentMovementIndex;	//1-right, 2-top, 3-left, 4-bottom
	
	private Piece pieceToMove;
	private Vector3 initialMousePos;
	
	
	private float lerpValue;
	private Vector2 currentPos;
	void MovePieces(){
		// Keyboard moves are read only while the mouse is up, and return right away so the release
		// branch commits them from the next frame.
		if(!Input.GetMouseButton(0) && keysOnPuzzle){
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow)
				|| Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S)){
				if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
					ArrowKeysMovementStart(0);
				}
				else if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
					ArrowKeysMovementStart(2);
				}
				else if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
					ArrowKeysMovementStart(1);
				}
				else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
					ArrowKeysMovementStart(3);
				}
				return;
			}
		}
		if(Input.GetMouseButton(0)){
			// On the first frame of a press, a ray limited to 200 units and layer 9 picks the
			// piece; its parent gN node is what SaveInitialValues expects.
			if(firstTimeMouseDown){
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 200, 1 << 9)){
					SaveInitialValues(hit.transform.parent);
				}
			}
			else if(pieceToMove != null){
				// Only the part of the drag along the slide direction counts, clamped to one piece
				// length. Example: direction (5,0) and scaled drag (3,1) project to (3,0), so
				// lerpValue = (5 - 2)/5 = 0.6. A backward drag of (-3,0) gives (5 - 8)/5 = -0.6,
				// and Vector2.Lerp clamps that to startPos.
				Vector3 direction = endPos - startPos;
				Vector3 initialToFinal = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0) - initialMousePos;
				initialToFinal = initialToFinal*PIECES_MOVE_FACTOR/Screen.height;
				Vector3 projection = Vector3.Project(initialToFinal, direction);
				projection = Vector3.ClampMagnitude(projection, direction.magnitude);
				lerpValue = (direction.magnitude - (direction - projection).magnitude)/direction.magnitude;
				currentPos = Vector2.Lerp(startPos, endPos, lerpValue);
				pieceToMove.myTransform.parent.localPosition = new Vector3(currentPos.x, currentPos.y, 0.0f);
			}
		}
		else{
			if(!firstTimeMouseDown){
				if(pieceToMove != null){
				// Past halfway the move is committed to the arrays; short of it, endPos becomes
				// startPos and the piece eases back.
				if(lerpValue < 0.5f){
					endPos = startPos;
				}
				else{
					SetArraysAgain();
				}
				}
				firstTimeMouseDown = true;
			}
			if(pieceToMove != null){
				// The eased slide runs every frame the mouse is up, covering about a tenth of the
				// remaining distance per 1/100 s of frame time.
				currentPos = Vector2.Lerp(currentPos, endPos, Time.deltaTime*10.0f);
				pieceToMove.myTransform.parent.localPosition = new Vector3(currentPos.x, currentPos.y, 0.0f);
			}
		}
	}
	
	/// <summary>
	/// pieceToMove.index is the 1-based slot, so the 0-based slot is index - 1; e.g. slot 5 moving
	/// right puts the gap at 6, moving up at 5 - 4 = 1.
	/// </summary>
	void SetArraysAgain(){
		int myTransformIndex = pieceToMove.index - 1;
		int emptyTransformIndex = 0;
		if(currentMovementIndex == 1){
			emptyTransformIndex = myTransformIndex + 1;
		}
		else if(currentMovementIndex == 2){
			emptyTransformIndex = myTransformIndex - numPiecesX;
		}
		else if(currentMovementIndex == 3){
			emptyTransformIndex = myTransformIndex - 1;
		}
		else if(currentMovementIndex == 4){
			emptyTransformIndex = myTransformIndex + numPiecesX;
		}
		SwapSeq(emptyTransformIndex, myTransformIndex);
		SetArrays();
		// On solving, all pieces snap to their places, the completion animation starts at stage
		// 10, and keyboard focus moves from the puzzle to the save button.
		if(CheckIfJigsawComplete()){
			SetTransforms();
			jigsawCompleteStatus = 10;
			jigsawSelectable = false;
			keysOnPuzzle = false;
			if(highlightedButton != null && highlightedButton.buttonT.name == "piece"){
				highlightedButton.resetScale();
				highlightedButton = new ActiveButton(buttonTlist[3], buttonTlist[3].parent.localScale, 1, 3);
				highlightedButton.growScaleHighlight(0);
			}
		}
	}
	
	/// <summary>
	/// Checks only the first 11 slots; with each of 1 to 11 in place the last slot must hold 0.
	/// </summary>
	bool CheckIfJigsawComplete(){
		bool res = true;
		for(int i = 0; i < sequenceArray.Length - 1; i++){
			if(sequenceArray[i] - 1 != i){
				res = false;
				break;
			}
		}
		return res;
	}
	
	/// <summary>
	/// Stage 10 runs for one frame: it records the zone as solved, unlocks its achievement and logs
	/// it once, saves, and shows the full image transparent. Stage 20 fades it in.
	/// </summary>
	void completedShashka(){
		if(jigsawCompleteStatus == 10){
			if(zoneNumber == 1){
				GameControler_Script.jigsawSolvedZone1 = true;
				if(Ach_Script.achUnlocked[3] == false){
					Ach_Script.instance.UnlockAchievement(3);
                    AnalyticsManager.logEvent("Jigsaw Solved Zone " + zoneNumber);
				}
			}
			else if(zoneNumber == 2){
				GameControler_Script.jigsawSolvedZone2 = true;
				if(Ach_Script.achUnlocked[7] == false){
					Ach_Script.instance.UnlockAchievement(7);
                    AnalyticsManager.logEvent("Jigsaw Solved Zone " + zoneNumber);
				}
			}
			else if(zoneNumber == 3){
				GameControler_Script.jigsawSolvedZone3 = true;
				if(Ach_Script.achUnlocked[15] == false){
					Ach_Script.instance.UnlockAchievement(15);
                    AnalyticsManager.logEvent("Jigsaw Solved Zone " + zoneNumber);
				}
			}
			else if(zoneNumber == 4){
				GameControler_Script.jigsawSolvedHardZone1 = true;
				if(Ach_Script.achUnlocked[11] == false){
					Ach_Script.instance.UnlockAchievement(11);
                    AnalyticsManager.logEvent("Jigsaw Solved Zone " + zoneNumber);
				}
			}
			GameControler_Script.instance.SaveJigsaw();
			
			lerpValue = 0.0f;
			transform.Find("JigsawGroup/main").renderer.enabled = true;
			transform.Find("JigsawGroup/main").renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
			transform.Find("SolveText").localPosition = new Vector3(transform.Find("SolveText").localPosition.x, 1000.0f, transform.Find("SolveText").localPosition.z);
			jigsawCompleteStatus = 20;
		}
		else if(jigsawCompleteStatus == 20){
			// lerpValue grows by 3 per second and alpha follows sin; 1.54 is just short of the
			// sine peak at about 1.571, so the fade takes about half a second and ends at full
			// opacity.
			lerpValue = lerpValue + Time.deltaTime*3;
			transform.Find("JigsawGroup/main").renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, Mathf.Sin(lerpValue)));
			if(!jigsawCompleted){
				// On a first solve the save button slides from y 15 to 6; Vector3.Lerp clamps
				// above 1, so it rests at 6 for the rest of the fade.
				transform.Find("JigsawSave").localPosition = Vector3.Lerp(new Vector3(transform.Find("JigsawSave").localPosition.x, 15.0f, 40.0f), new Vector3(transform.Find("JigsawSave").localPosition.x, 6.0f, 40.0f), lerpValue);
			}
			if(lerpValue > 1.54){
				transform.Find("JigsawGroup/main").renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
				jigsawCompleted = true;
				jigsawCompleteStatus = 30;
			}
		}
	}
	
	/// <summary>
	/// Swaps two entries without a temporary: with empty 0 and piece 7, the steps give 7, then 7 -
	/// 7 = 0, then 7 - 0 = 7.
	/// </summary>
	void SwapSeq(int emptyI, int pieceI){
		sequenceArray[emptyI] = sequenceArray[emptyI] + sequenceArray[pieceI];
		sequenceArray[pieceI] = sequenceArray[emptyI] - sequenceArray[pieceI];
		sequenceArray[emptyI] = sequenceArray[emptyI] - sequenceArray[pieceI];
	}
	/// <summary>
	/// Finds the gap slot j and collects its in-grid neighbours (right, up, left, down in row-major
	/// order), then swaps with one picked uniformly. Example: j = 11, the bottom-right corner, has
	/// only up (7) and left (10).
	/// </summary>
	void RandomMove(){
		int i = 0;
		int j = 0;
		for(i = 0; i<sequenceArray.Length; i++){
			if(sequenceArray[i] == 0){
				//empty is on i
				j = i;
				break;
			}
		}
		int[] possibleIndices = {-1,-1,-1,-1};
		if(j%numPiecesX < numPiecesX - 1){
			possibleIndices[0] = j+1;
		}
		if(j > numPiecesX - 1){
			possibleIndices[1] = j-numPiecesX;
		}
		if(j%numPiecesX > 0){
			possibleIndices[2] = j-1;
		}
		if(j < numPiecesX*numPiecesY - numPiecesX){
			possibleIndices[3] = j+numPiecesX;
		}
		
		int totalActual = 0;
		
		for(i = 0; i<4; i++){
			if(possibleIndices[i] != -1){
				totalActual = totalActual + 1;
			}
		}
		int randomIndex = UnityEngine.Random.Range(0, totalActual);
		int indexToGoSequenceIndex = 0;
		for(i = 0; i<4; i++){
			if(possibleIndices[i] != -1){
				if(randomIndex == 0){
					indexToGoSequenceIndex = possibleIndices[i];
					break;
				}
				randomIndex--;
			}
		}
		// Every shuffle step is a legal slide, so any shuffled order can be slid back to solved.
		SwapSeq(j, indexToGoSequenceIndex);
		SetArrays();
		SetTransforms();
	}
	
	/// <summary>
	/// 5000 random slides, each rebuilding arrays and transforms; the full image is hidden and any
	/// slide in progress is dropped.
	/// </summary>
	void Randomize(){
		jigsawCompleteStatus = 0;
		transform.Find("JigsawGroup/main").renderer.enabled = false;
		transform.Find("JigsawGroup/main").renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
		for(int i = 0; i<5000;i++){
			RandomMove();
		}
		pieceToMove = null;
	}
	
	/// <summary>
	/// Call after zoneNumber is set: a zone's first visit shuffles and stores the order, later
	/// visits restore the stored 12 entries, then the derived arrays, textures and positions are
	/// rebuilt in that order, since SetMaterials needs the block positions.
	/// </summary>
	public void Initialize(){
		int i = 0;
		SetInitialArrays();
		if(zoneNumber == 1){
			if(GameControler_Script.jigsawRandomizedZone1 == false){
				Randomize();
				GameControler_Script.jigsawRandomizedZone1 = true;
				for(i = 0; i < 12; i++){
					GameControler_Script.jigsawSequenceZone1[i] = sequenceArray[i];
				}
			}
			else{
				for(i = 0; i < 12; i++){
					sequenceArray[i] = GameControler_Script.jigsawSequenceZone1[i];
				}
			}
			jigsawCompleted = GameControler_Script.jigsawSolvedZone1;
		}
		else if(zoneNumber == 2){
			if(GameControler_Script.jigsawRandomizedZone2 == false){
				Randomize();
				GameControler_Script.jigsawRandomizedZone2 = true;
				for(i = 0; i < 12; i++){
					GameControler_Script.jigsawSequenceZone2[i] = sequenceArray[i];
				}
			}
			else{
				for(i = 0; i < 12; i++){
					sequenceArray[i] = GameControler_Script.jigsawSequenceZone2[i];
				}
			}
			jigsawCompleted = GameControler_Script.jigsawSolvedZone2;
		}
		else if(zoneNumber == 3){
			if(GameControler_Script.jigsawRandomizedZone3 == false){
				Randomize();
				GameControler_Script.jigsawRandomizedZone3 = true;
				for(i = 0; i < 12; i++){
					GameControler_Script.jigsawSequenceZone3[i] = sequenceArray[i];
				}
			}
			else{
				for(i = 0; i < 12; i++){
					sequenceArray[i] = GameControler_Script.jigsawSequenceZone3[i];
				}
			}
			jigsawCompleted = GameControler_Script.jigsawSolvedZone3;
		}
		else if(zoneNumber == 4){
			if(GameControler_Script.jigsawRandomizedHardZone1 == false){
				Randomize();
				GameControler_Script.jigsawRandomizedHardZone1 = true;
				for(i = 0; i < 12; i++){
					GameControler_Script.jigsawSequenceHardZone1[i] = sequenceArray[i];
				}
			}
			else{
				for(i = 0; i < 12; i++){
					sequenceArray[i] = GameControler_Script.jigsawSequenceHardZone1[i];
				}
			}
			jigsawCompleted = GameControler_Script.jigsawSolvedHardZone1;
		}
		
		if(jigsawCompleted){
			transform.Find("JigsawSave").localPosition = new Vector3(transform.Find("JigsawSave").localPosition.x, 6.0f, 40.0f);
		}
		else{
			transform.Find("JigsawSave").localPosition = new Vector3(transform.Find("JigsawSave").localPosition.x, 1000.0f, 40.0f);
		}
		GameControler_Script.instance.SaveJigsaw();
		SetArrays();
		SetMaterials();
		SetTransforms();
		// An order restored already solved opens at stage 30 with the full image shown, skipping
		// the fade.
		bool isCompleted = true;
		for(i = 0; i < numPieces; i++){
			if(i+1 != sequenceArray[i]){
				isCompleted = false;
				break;
			}
		}
		if(!isCompleted){
			jigsawCompleteStatus = 0;
			transform.Find("JigsawGroup/main").renderer.enabled = false;
			transform.Find("JigsawGroup/main").renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
		}
		else{
			jigsawCompleteStatus = 30;
			transform.Find("JigsawGroup/main").renderer.enabled = true;
			transform.Find("JigsawGroup/main").renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
		}
		pieceToMove = null;
		// With all pieces collected the help pulse is no longer needed.
		if(allPiecesCollected){
			transform.Find("JigsawHelp/Visual_Group/Visual").localScale = new Vector3(SCALE_HELP, SCALE_HELP, 1.0f);
			helpButtonScale = false;
		}
		transform.Find("Busy_Group").localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
	}
	
	/// <summary>
	/// Copies the live order into the zone's store and saves before leaving, so the next Initialize
	/// restores it.
	/// </summary>
	void BackButton(){
		print("Back");
		int i = 0;
		if(zoneNumber == 1){
			for(i = 0; i < 12; i++){
				GameControler_Script.jigsawSequenceZone1[i] = sequenceArray[i];
			}
		}
		else if(zoneNumber == 2){
			for(i = 0; i < 12; i++){
				GameControler_Script.jigsawSequenceZone2[i] = sequenceArray[i];
			}
		}
		else if(zoneNumber == 3){
			for(i = 0; i < 12; i++){
				GameControler_Script.jigsawSequenceZone3[i] = sequenceArray[i];
			}
		}
		else if(zoneNumber == 4){
			for(i = 0; i < 12; i++){
				GameControler_Script.jigsawSequenceHardZone1[i] = sequenceArray[i];
			}
		}
		GameControler_Script.instance.SaveJigsaw();
		menuSelectScript_H.changeScreen(Screens.levelSelectScreen);
	}
	/// <summary>
	/// Enter fires the focused button, but only for buttonType 1, so Enter on the puzzle does
	/// nothing. Arrows otherwise move focus up and down the button stack, and Right jumps to the
	/// puzzle when it is selectable.
	/// </summary>
	IEnumerator GetKeyInputs(){
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)){
			int i = highlightedButton.buttonIndex;
			highlightedButton.resetScale();
			GameControler_Script.instance.PlayTapSound();
			if(highlightedButton.buttonType == 1){
				doButtonAction(i);
			}
			yield return true;
			yield break;
		}
		int newIndex = highlightedButton.buttonIndex;
		if(highlightedButton.buttonIndex == 0){
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
				if(jigsawSelectable){
					newIndex = 100;
				}
			}
			else if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				newIndex = 1;
			}
		}
		else if(highlightedButton.buttonIndex == 1){
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
				if(jigsawSelectable){
					newIndex = 100;
				}
			}
			else if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				// Up from help reaches shuffle only while shuffle is not parked at y=1000.
				if(transform.Find("JigsawShuffle").localPosition.y != 1000){
					newIndex = 2;
				}
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				newIndex = 0;
			}
		}
		else if(highlightedButton.buttonIndex == 2){
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
				if(jigsawSelectable){
					newIndex = 100;
				}
			}
			else if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
				if(jigsawCompleted){
					newIndex = 3;
				}
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				newIndex = 1;
			}
		}
		else if(highlightedButton.buttonIndex == 3){
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
				if(jigsawSelectable){
					newIndex = 100;
				}
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)){
				newIndex = 2;
			}
		}
		
		// highlightedButton is rebuilt every frame even with no key pressed; focus index 100 has
		// no branch above, so arrows leave focus on the puzzle.
		highlightedButton.resetScale();
		if(newIndex == 100){
			highlightedButton = new ActiveButton(transform.Find("JigsawGroup/g1/piece"), transform.Find("JigsawGroup/g1/piece").parent.localScale, 2, newIndex);
		}
		else{
			highlightedButton = new ActiveButton(buttonTlist[newIndex], buttonTlist[newIndex].parent.localScale, 1, newIndex);
		}
		highlightedButton.growScaleHighlight(0);
		// keysOnPuzzle changes only after the frame ends, so the key that moved focus onto the
		// puzzle is not also read by MovePieces as a slide in the same frame.
		yield return new WaitForEndOfFrame();
		if(newIndex == 100){
			keysOnPuzzle = true;
		}
		else{
			keysOnPuzzle = false;
		}
		yield return true;
	}
	/// <summary>
	/// Sets every button visual to SCALE_DOWN_FACTOR and every hit child to 0.2.
	/// </summary>
	void ScaleDownButtons(){
		transform.Find("JigsawBack/Visual_Group/Visual").localScale = new Vector3(SCALE_DOWN_FACTOR, SCALE_DOWN_FACTOR, 1.0f);
		transform.Find("JigsawBack/BackButton").localScale = new Vector3(0.2f, 0.2f, 1.0f);
		transform.Find("JigsawHelp/Visual_Group/Visual").localScale = new Vector3(SCALE_DOWN_FACTOR, SCALE_DOWN_FACTOR, 1.0f);
		transform.Find("JigsawHelp/HelpButton").localScale = new Vector3(0.2f, 0.2f, 1.0f);
		transform.Find("JigsawShuffle/Visual_Group/Visual").localScale = new Vector3(SCALE_DOWN_FACTOR, SCALE_DOWN_FACTOR, 1.0f);
		transform.Find("JigsawShuffle/ShuffleButton").localScale = new Vector3(0.2f, 0.2f, 1.0f);
		transform.Find("JigsawSave/Visual_Group/Visual").localScale = new Vector3(SCALE_DOWN_FACTOR, SCALE_DOWN_FACTOR, 1.0f);
		transform.Find("JigsawSave/SaveButton").localScale = new Vector3(0.2f, 0.2f, 1.0f);
	}
	
	/// <summary>
	/// Starts a key move as if it were a finished drag: the piece starts at startPos with lerpValue
	/// 1, so on the next frame the release branch commits it and eases it over.
	/// </summary>
	void ArrowKeysMovementStart(int movementDirection){
		Transform tr = GetTransformToSave(movementDirection);
		if(tr == null){
			return;
		}
		SaveInitialValues(tr);
		currentPos = startPos;
		lerpValue = 1.0f;
	}
	/// <summary>
	/// A piece still easing from the last move is snapped to its endPos first, since startPos and
	/// endPos are about to be overwritten for the new piece.
	/// </summary>
	void SaveInitialValues(Transform partToSave){
		if(pieceToMove != null){
			pieceToMove.myTransform.parent.localPosition = new Vector3(endPos.x, endPos.y, 0.0f);
		}
		pieceToMove = allPieces[GetPartNumber(partToSave.name) - 1];
		CanBeMoved(pieceToMove);
		if(currentMovementIndex == 0){
			//can not be moved
			pieceToMove = null;
		}
		initialMousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
		// Cleared even when the piece cannot move, so no new raycast happens until the button is
		// released.
		firstTimeMouseDown = false;
	}
	/// <summary>
	/// Finds the gap at column i, row j and returns the parent of the neighbour that would slide
	/// into it: direction 0 (left) takes the piece right of the gap, 2 takes the one to its left, 1
	/// (up) the one below, and 3 the one above. At an edge it returns null.
	/// </summary>
	Transform GetTransformToSave(int movementDirection){
		Transform tr = null;
		for(int i = 0; i < numPiecesX; i++){
			for(int j = 0; j < numPiecesY; j++){
				if(partsIndices[i][j] == 0){
					if(movementDirection == 0){
						if(i < numPiecesX - 1){
							tr = allPieces[partsIndices[i+ 1][j] - 1].myTransform.parent;
						}
					}
					else if(movementDirection == 2){
						if(i > 0){
							tr = allPieces[partsIndices[i - 1][j] - 1].myTransform.parent;
						}
					}
					else if(movementDirection == 1){
						if(j < numPiecesY - 1){
							tr = allPieces[partsIndices[i][j + 1] - 1].myTransform.parent;
						}
					}
					else if(movementDirection == 3){
						if(j > 0){
							tr = allPieces[partsIndices[i][j - 1] - 1].myTransform.parent;
						}
					}
					// Leaves only the row loop, but as there is a single gap no later column can
					// match.
					break;
				}
			}
		}
		return tr;
	}
}
