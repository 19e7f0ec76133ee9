using UnityEngine;

/// <summary>
/// Base of the popups: OK and Cancel run their handlers once, then every handler is cleared.
/// </summary>
public class BasePopup : BasePanel
{
	public delegate void EventHandler();

	public event EventHandler OnOK;
	public event EventHandler OnCancel;

	/// <summary>
	/// Hides without Close, so a popup's cancel work in Close is not done on OK.
	/// </summary>
	public virtual void OnBtnOK()
	{
		EventHandler handler = OnOK;
		ClearHandlers();
		Hide();

		if (handler != null)
			handler();
	}

	public virtual void OnBtnCancel()
	{
		EventHandler handler = OnCancel;
		Close();

		if (handler != null)
			handler();
	}

	/// <summary>
	/// The close button closes without running the cancel handlers.
	/// </summary>
	protected virtual void OnBtnClose()
	{
		Close();
	}

	protected virtual void Close()
	{
		ClearHandlers();
		Hide();
	}

	private void ClearHandlers()
	{
		OnOK = null;
		OnCancel = null;
	}
}
