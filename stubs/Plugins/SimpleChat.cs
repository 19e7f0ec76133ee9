// Stands in for the chat server client: a sent line comes straight back into the chat under the player's nickname.
public class SimpleChatListener : UnityEngine.MonoBehaviour
{
	public static SimpleChatListener Instance { get { return SA_Singleton<SimpleChatListener>.instance; } }

	public void Send(string text)
	{
		PluginCalls.Record("SimpleChatListener.Send(" + text + ")");
		ChatPanel.Instance.MessageRichText(AppData.Nickname, text);
	}

	/// <summary>Tells the server the nickname now in AppData.</summary>
	public void ChangeName()
	{
		PluginCalls.Record("SimpleChatListener.ChangeName(" + AppData.Nickname + ")");
	}
}
