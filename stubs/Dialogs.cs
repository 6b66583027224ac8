// Stand-in for the native dialog plug-in: a dialog prints its texts and buttons and waits for the host's answer.
using System;

public enum MNDialogResult { YES, NO, RATED, REMIND, DECLINED }

public static class NativeDialogs
{
	internal static Action<MNDialogResult> open;

	public static bool IsOpen { get { return open != null; } }

	// Completes the open dialog.
	public static void Answer(MNDialogResult result)
	{
		Action<MNDialogResult> complete = open;
		open = null;
		if (complete != null) UnityEngine.Engine.Callback(() => complete(result));
	}

	internal static void Show(Action<MNDialogResult> complete, params string[] texts)
	{
		Console.WriteLine("[dialog] " + string.Join(" | ", texts));
		open = complete;
	}
}

public class MobileNativeDialog
{
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		NativeDialogs.Show(r => { if (OnComplete != null) OnComplete(r); }, title, message, "[" + yes + "]", "[" + no + "]");
	}
}

public class MobileNativeRateUs
{
	private readonly string[] texts;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeRateUs(string title, string message, string yes, string later, string no)
	{
		texts = new[] { title, message, "[" + yes + "]", "[" + later + "]", "[" + no + "]" };
	}

	public void SetAndroidAppUrl(string url) { }

	public void SetAppleId(string id) { }

	public void Start()
	{
		NativeDialogs.Show(r => { if (OnComplete != null) OnComplete(r); }, texts);
	}
}
