// Stand-in for the NativeShare plug-in, not the device's share sheet: Share prints the subject and
// the text it was given.
public class NativeShare
{
	string subject = "", text = "";

	public NativeShare SetSubject(string subject)
	{
		this.subject = subject;
		return this;
	}

	public NativeShare SetText(string text)
	{
		this.text = text;
		return this;
	}

	public void Share() { UnityEngine.Debug.Log("Share: " + subject + " | " + text); }
}
