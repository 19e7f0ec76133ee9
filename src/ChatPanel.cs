/*
 * Chat panel singleton that sends typed messages through SimpleChatListener, appends each shown
 * line to one rich-text log, and lets the player rename; Awake clears the log and loads the saved
 * nickname.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChatPanel : BasePanel
{
	public static ChatPanel Instance { get; private set; }

	public Text txtChat;
	public Scrollbar scrollbar;
	public InputField inputMessage;
	public InputField inputNickname;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        
        txtChat.text = string.Empty;
        inputNickname.text = AppData.Nickname;
    }

	public void OnChatSubmit(string chat)
	{
		Submit();
	}
	
	public void OnNicknameSubmit(string nickname)
	{
		nickname = nickname.Trim();

		// Names of one character or fewer after trimming are ignored; longer ones keep at most 8
		// characters, e.g. "Alexander99" becomes "Alexande", before the listener is told.
		if(nickname.Length > 1)
		{
			if(nickname.Length > 8)
			{
				AppData.Nickname = nickname.Substring(0, 8);
			}
			else
			{
				AppData.Nickname = nickname;
			}
			
			SimpleChatListener.Instance.ChangeName();
		}
	}

	public void MessageRichText(string sender, string message)
	{
		// The old text comes first, so each new line lands at the end of the log.
		txtChat.text = string.Format("{2}<color=#66ffff>{0}: </color> {1}\n", sender, message, txtChat.text);
	}

	void ScrollToBottom()
	{
		scrollbar.value = 0;
	}
	void Submit()
	{

		if(inputMessage.text.Length > 0)
		{
			SimpleChatListener.Instance.Send(inputMessage.text);
			
			//Reset
			inputMessage.text = string.Empty;
			
			//Scroll to Bottom
			ScrollToBottom();
		}
	}


	public override void Show ()
	{
		base.Show ();
		ScrollToBottom();
	}
}
