/*
 * Reusable message popup with either an OK button alone or OK and Cancel. The static Show
 * overloads route to the single Instance. ShowMessage adds the handlers to BasePopup's OnOK and
 * OnCancel events, sets the button style and the text, then shows the popup. The Set methods
 * return the popup itself, so calls can be chained, for example
 * Instance.SetTitle(t).SetMessage(m).SetButtons(style).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonPopup : BasePopup
{
	#region Public Fields
	public Text txtOK;
	public Text txtCancel;
	public Text txtMessage;
	public Text txtTitle;
	public GameObject btnCancel;
	#endregion

	#region Private Fields
	eButtonStyle buttonStyle;
	#endregion

	#region Properties
	public static CommonPopup Instance { get; private set; }

	public string Title
	{
		get { return this.txtTitle.text; }
		set { this.txtTitle.text = value; }
	}

	public string Message
	{
		get { return this.txtMessage.text; }
		set { this.txtMessage.text = value; }
	}

	public Dictionary<eMessageStyle, GameObject> message = new Dictionary<eMessageStyle, GameObject>();
	
	public eButtonStyle ButtonStyle
	{
		get
		{
			return this.buttonStyle;
		}
		set
		{
			this.buttonStyle = value;

			// Only the Cancel button's visibility depends on the style. Yes hides it and YesNo
			// shows it.
			switch (this.buttonStyle)
			{
				case eButtonStyle.Yes:
					btnCancel.SetActive(false);
					break;
				case eButtonStyle.YesNo:
					btnCancel.SetActive(true);
					break;
			}
		}
	}
	#endregion

	#region Enums
	public enum eButtonStyle
	{
		Yes,
		YesNo
	}

	public enum eMessageStyle
	{
		Message,
		Note,
	}
	#endregion

	#region Unity Framework
	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}
	#endregion

	#region Public Methods
	public CommonPopup SetMessage(string message)
	{
		this.Message = message;
		return this;
	}

	public CommonPopup SetTitle(string title)
	{
		this.Title = title;
		return this;
	}

	public CommonPopup SetButtons(eButtonStyle style)
	{
		this.ButtonStyle = style;
		return this;
	}

	public CommonPopup SetOKHandler(EventHandler onOK)
	{
		// Handlers are added with += and never replace existing ones. A null handler is skipped.
		if (onOK != null)
		{
			this.OnOK += onOK;
		}
		return this;
	}

	public CommonPopup SetCancelHandler(EventHandler onCancel)
	{
		if (onCancel != null)
		{
			this.OnCancel += onCancel;
		}
		return this;
	}

	public static void Show(string message)
	{
		// Uses the Yes style, so only OK is shown and no handlers are attached.
		CommonPopup.Instance.ShowMessage(message, CommonPopup.eButtonStyle.Yes, null, null);
	}

	public static void Show(string message, EventHandler onOK)
	{
		CommonPopup.Instance.ShowMessage(message, CommonPopup.eButtonStyle.Yes, onOK, null);
	}

	public static void Show(string message, eButtonStyle style, EventHandler onOK, EventHandler onCancel)
	{
		CommonPopup.Instance.ShowMessage(message, style, onOK, onCancel);
	}

	private void ShowMessage(string message, eButtonStyle style, EventHandler onOK, EventHandler onCancel)
	{
		// Handlers are attached before Show, so they are in place for the first button press.
		if (onOK != null)
		{
			this.OnOK += onOK;
		}
		
		if (onCancel != null)
		{
			this.OnCancel += onCancel;
		}

		this.ButtonStyle = style;
		this.Message = message;
		
		this.Show();
	}
	#endregion

	/// <summary>
	/// The close button goes through the same path as the Cancel button.
	/// </summary>
	protected override void OnBtnClose()
	{
		this.OnBtnCancel();
	}
}
