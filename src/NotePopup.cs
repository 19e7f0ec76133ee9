/*
 * Note popup. Start fills the fixed localized note text, Show(message) puts the reward text in
 * place and shows the Cancel button, and Awake sets Instance. Closing goes through the same path
 * as Cancel, and SetOKHandler adds OK handlers for chained calls.
 */
#region Using
using UnityEngine;
using UnityEngine.UI;
#endregion

public class NotePopup : BasePopup
{
	#region Public Fields
	public Text txtOK;
	public Text txtCancel;
	public Text txtTitle;
	public Text txtNote;
	public Text txtReward;
	public GameObject btnCancel;
	#endregion

	#region Singleton
	public static NotePopup Instance { get; private set; }
	#endregion

	#region Unity Framework
	protected override void Start()
	{
		base.Start();
		txtNote.text = GoogleDocsLocalization.Instance.Get("note_popup_desc");
	}
	#endregion

	#region Public Methods
	public void Show(string message)
	{
		// The base Show runs first, and only then are the reward text and the Cancel button set.
		Show();
		txtReward.text = message;
		btnCancel.SetActive(true);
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
	public NotePopup SetOKHandler(EventHandler onOK)
	{
		if (onOK != null)
		{
			this.OnOK += onOK;
		}
		return this;
	}
	#endregion

	protected override void OnBtnClose()
	{
		this.OnBtnCancel();
	}
}
