// Stand-in for the native Android dialog and gallery plugin (a device): the dialog is recorded and
// its buttons are pressed by the host or a test; a stored image is written as a real file under
// the gallery folder that the host sets.
using System;
using System.Collections.Generic;
using System.IO;

public class AndroidDialogAndToastBinding
{
	public static AndroidDialogAndToastBinding instance = new AndroidDialogAndToastBinding();
	public static event Action<string> pressedPositiveEvent;
	public static event Action<string> pressedNegativeEvent;
	public static event Action<string> pressedNeutralEvent;

	/// <summary>Host side: where the gallery keeps its files.</summary>
	public static string galleryFolder = Path.Combine(Path.GetTempPath(), "gallery");
	/// <summary>The files stored, as folder/file.</summary>
	public static readonly List<string> stored = new List<string>();
	/// <summary>The dialog on screen (title, message, three buttons, icon, tag), or null.</summary>
	public string[] dialog;

	public void dialogBoxWithThreeButtons(string title, string message, string positiveButton, string negativeButton, string neutralButton, string icon, string tag)
	{
		dialog = new[] { title, message, positiveButton, negativeButton, neutralButton, icon, tag };
	}

	/// <summary>Host side: the person taps one of the dialog's buttons (0 positive, 1 negative, 2 neutral).</summary>
	public void Press(int button)
	{
		string tag = dialog[6];
		dialog = null;
		Action<string> handler = button == 0 ? pressedPositiveEvent : button == 1 ? pressedNegativeEvent : pressedNeutralEvent;
		if (handler != null) handler(tag);
	}

	public void StoreImageToGallery(byte[] bytes, string folder, string fileName)
	{
		string dir = Path.Combine(galleryFolder, folder);
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(Path.Combine(dir, fileName), bytes);
		stored.Add(folder + "/" + fileName);
	}
}
