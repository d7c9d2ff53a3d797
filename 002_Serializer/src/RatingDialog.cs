using UnityEngine;
using UnityEngine.UI;

public class RatingDialog : Dialog<RatingDialog>
{
	string gameIdApple = "<APP_STORE_APP_ID>"; //change this with your Google Play Game Id and APP Store Id.
	string gameIdAndroid = "<GOOGLE_PLAY_APP_ID>"; //change this with your Google Play Game Id and APP Store Id.

	[SerializeField]
	private Text _reviewContent;
	
	/// <summary>
	/// Spaces are escaped as %20, so the subject arrives as "Feedback%20Sports" and the mail client
	/// shows spaces.
	/// </summary>
	public void SendEmail()
	{
		string email = "feedback@studio.example";
		string subject = EscapeUrl("Feedback Sports");
		string body = EscapeUrl(_reviewContent.text);
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);

		// Value 3 records that feedback was sent. Any nonzero value stops the tournament screen
		// from asking again.
		SingletonBase<GameManager>.Instance.SetInt(DatabaseVariables.VariableInt.RatingPrompted, 3 );
	}
	
	public void Show()
	{
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	public void GiveRating()
	{
		SingletonBase<DialogManager>.Instance.CloseDialog();
		// Value 2 records that the store page was opened.
		SingletonBase<GameManager>.Instance.SetInt(DatabaseVariables.VariableInt.RatingPrompted, 2 );
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.pribevik." + gameIdAndroid);		
	}

    string EscapeUrl(string url)
    {
        // EscapeURL turns spaces into "+", which mailto does not decode, so "+" is swapped for
        // %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
	

	public void Close()
	{
		SingletonBase<DialogManager>.Instance.CloseDialog();
	}

	public override void TestDialog()
	{
		Show();
	}
}
