// Stand-in for the iPhone review-prompt plug-in (iOSReviewPopup), called by LoadingGUI. The prompt is
// answered on a later frame by a ReviewPopupOK or ReviewPopupCancel message (as iOSMessageHandler
// expects) to the object named ReceiverName; which button the player presses is AnswerOK (the Host
// sets it from its review-answer setting; the default is the cancel button, "Later").
using UnityEngine;

public class iOSReviewPopup
{
	/// <summary>Object that receives the answer (the one holding iOSMessageHandler).</summary>
	const string ReceiverName = "Scripts";
	/// <summary>True: the player presses the OK button; false: the cancel button.</summary>
	public static bool AnswerOK;
	/// <summary>How many times the prompt was shown, and the message it showed last.</summary>
	public static int ShownCount;
	public static string LastMessage;

	static string _okText;
	static string _cancelText;

	public static void SetReviewPopupParam1(string title, int a, int b)
	{
	}

	public static void SetReviewPopupParam2(string title, string message, string okText, string cancelText)
	{
		LastMessage = message;
		_okText = okText;
		_cancelText = cancelText;
	}

	public static void SetReviewPopupURL(string url)
	{
	}

	public static void ShowReviewPopup()
	{
		ShownCount++;
		string pressed = AnswerOK ? _okText : _cancelText;
		Debug.Log("Review prompt shown; pressed: " + pressed);
		PluginMessages.Send(ReceiverName, AnswerOK ? "ReviewPopupOK" : "ReviewPopupCancel", pressed ?? string.Empty);
	}
}
