/*
 * Backs up and restores raw preference values through Google Play saved games. Show asks for the
 * list of saves, and CheckSave picks the newest one to show its time and enable Load. Save turns
 * every non-empty raw value into JSON, and a coroutine then captures a screenshot and creates a
 * snapshot. Load asks for the list again, loads the newest snapshot, writes back each stored key
 * and quits the application. A second path through iCloudManager callbacks collects the received
 * values and writes them once a countdown reaches zero.
 */
#region Using
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#endregion

public class CloudPopup : BasePopup
{
	#region Public Fields
	public Text txtLastSaved;
	public Button btnLoad;
	public Button btnSave;
	#endregion

	#region Private Fields
	/// <summary>
	/// Set by OnCloundInitAction from the init result. It gates both the Save button and the Load
	/// button on the iCloud path.
	/// </summary>
	bool connected;
	List<string> keys = new List<string>();
	Dictionary<string, string> loadedData = new Dictionary<string, string>();
	string data;
	/// <summary>
	/// Countdown of iCloud replies still expected. Collected values are written only when it
	/// reaches zero.
	/// </summary>
	int loadedDataCount;
	int savedDataCount;
	/// <summary>
	/// Set to true once CheckSave finds a snapshot. This ends the AnimCheckData loop and decides
	/// whether Load is re-enabled after a load that found nothing.
	/// </summary>
	bool dataChecked;
	/// <summary>
	/// True from OnBtnLoad until the load ends or is canceled. It keeps AnimLoadData running, and
	/// ActionGameSaveLoaded checks it before applying anything.
	/// </summary>
	bool dataLoading;
	int i;

	/// <summary>
	/// Indexed modulo 4 by the animations. For example, step 5 gives 5 % 4 = 1, so one dot is
	/// shown.
	/// </summary>
	private static string[] DOTS = new string[] { string.Empty, ".", "..", "..." };
	#endregion

	#region Properties
	public static CloudPopup Instance { get; private set; }

	public bool Loading
	{
		get
		{
			return this.dataLoading;
		}
	}
	#endregion

	#region Unity Framework
	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		// Registered once in Awake and never removed; a loaded snapshot is applied while a load
		// started by OnBtnLoad is running.
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
	}
	#endregion

	#region Public Methods
	public override void Show()
	{
		base.Show();

		this.txtLastSaved.text = string.Empty;
		this.dataChecked = false;
		// CheckSave removes itself on its first call, so each Show leaves at most one such handler
		// waiting.
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += this.CheckSave;
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadAvailableSavedGames();
		// The label cycles its dots every half second until CheckSave sets dataChecked.
		base.StartCoroutine(this.AnimCheckData());
		this.btnLoad.interactable = false;
		this.btnSave.interactable = true;
	}

	public void OnBtnSave()
	{
		this.btnSave.interactable = false;

		Dictionary<string, string> temp = new Dictionary<string, string>();
		// Keys whose raw value is empty are left out of the JSON. On load, those keys therefore
		// keep whatever value the device already has.
		string[] keys = AppData.Keys.ToArray();
		for (int i = 0; i < keys.Length; i++)
		{
			// The raw stored string is copied as it is, and loading writes the same form back
			// through SetRawValue.
			string value = SecurityPlayerPrefs.GetRawValue(keys[i]);
			if (value.Length > 0)
			{
				temp.Add(keys[i], value);
			}
		}
		this.data = Json.Serialize(temp);

		// Creating the snapshot happens in a coroutine, because the screen can only be read after
		// the frame has finished rendering.
		base.StartCoroutine(this.ActionNewGameSaveRequest());
	}

	public void OnBtnLoad()
	{
		this.btnLoad.interactable = false;
		this.btnSave.interactable = false;

		// The handler unsubscribes itself when it runs, so repeated loads do not stack callbacks.
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadAvailableSavedGames();
		this.dataLoading = true;
		base.StartCoroutine(AnimLoadData());

		// Cleared for the iCloud path, which fills it in OnCloudDataReceivedAction.
		loadedData = new Dictionary<string, string>();
	}
	#endregion

	#region Overrides
	protected override void Close()
	{
		// Canceling a load stops listening for the save list and clears dataLoading. A snapshot
		// that arrives later is then ignored by ActionGameSaveLoaded, and the dot animation stops.
		if (this.Loading)
		{
			GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
			this.dataLoading = false;

			UIMessage.Instance.ShowLocalizedText("message_canceled", UIMessage.SHOW_TIME);
		}

		base.Close();
	}
	#endregion

	#region Callbacks
	void OnCloundInitAction(ISN_Result result)
	{
		connected = result.IsSucceeded;
		this.btnSave.interactable = connected;

		if (connected)
		{
			// Each reply in OnCloudDataReceivedAction takes one off this count. The values are
			// written only when the count reaches zero.
			loadedDataCount = 2;
			iCloudManager.Instance.requestDataForKey("key_last_saved");
		}
	}

	void OnCloundDataChangedAction()
	{
	}

	void OnCloudDataReceivedAction(iCloudData data)
	{
		if (!data.IsEmpty)
		{
			// The first value received for a key wins, and later duplicates are dropped.
			if (!loadedData.ContainsKey(data.key))
			{
				loadedData.Add(data.key, data.stringValue);
			}

			if (data.key.Equals("key_last_saved"))
			{
				// The label is built from AppData.LastSaved after invalidating the key, not from
				// the received string itself.
				UserDataManager.Invalidate(data.key);
				txtLastSaved.text = TimeManager.ToString(AppData.LastSaved, TimeManager.TimeFormat.DateTime, true);
				btnLoad.interactable = connected;
			}
		}

		// Empty replies are counted too, so a missing key does not stall the countdown.
		loadedDataCount--;
		if (loadedDataCount == 0)
		{
			foreach (string key in loadedData.Keys)
			{
				SecurityPlayerPrefs.SetRawValue(key, loadedData[key]);
			}
			Application.Quit();
		}
	}
	#endregion

	void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
	{
		// A load canceled by closing the popup is not applied.
		if (result.isSuccess && this.dataLoading)
		{
			// Shows the timestamp number as it is, whereas CheckSave divides it by 1000 and
			// formats it as a date.
			txtLastSaved.text = result.Snapshot.meta.LastModifiedTimestamp.ToString();
			data = result.Snapshot.stringData;

			// Each value of the JSON object is written back through ToString. The keys are copied
			// to an array first, so the loop does not enumerate the dictionary directly.
			Dictionary<string, object> dic = Json.Deserialize(data) as Dictionary<string, object>;
			string[] keys = new string[dic.Count];
			dic.Keys.CopyTo(keys, 0);
			int count = keys.Length;
			for (int i = 0; i < count; i++)
			{
				SecurityPlayerPrefs.SetRawValue(keys[i], dic[keys[i]].ToString());
			}
			Application.Quit();
		}
	}

	IEnumerator ActionNewGameSaveRequest()
	{
		// ReadPixels reads the back buffer, which holds the finished image only at the end of the
		// frame.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;

		Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

		Screenshot.ReadPixels(new Rect(0.0f, 0.0f, width, height), 0, 0);
		Screenshot.Apply();

		string currentSaveName = UserDataManager.PlayTime.ToString();
		string description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		// The save name is PlayTime as text, and the last argument is PlayTime multiplied by 1000.
		SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, data, UserDataManager.PlayTime * 1000);
		// The texture is destroyed right after it is handed over to CreateNewSnapshot.
		Destroy(Screenshot);
	}

	void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		// Subscribed once per save request, so it is removed on the first result.
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		this.btnSave.interactable = true;


		if (result.isSuccess)
		{
			UIMessage.Instance.ShowLocalizedText("save_success", UIMessage.SHOW_TIME);
		}
		else
		{
			UIMessage.Instance.ShowLocalizedText("save_failed", UIMessage.SHOW_TIME);
		}
	}

	void ActionAvailableGameSavesLoaded(GooglePlayResult res)
	{
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
		if (res.isSuccess)
		{
			GP_SnapshotMeta updatedMeta = null;
			int count = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves.Count;
			for (int i = 0; i < count; i++)
			{
				GP_SnapshotMeta snapshotMeta = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves[i];
				// A linear scan keeps the save with the largest timestamp, and a tie keeps the
				// earlier one. For timestamps 5, 9 and 7, the save with 9 is chosen.
				if ((updatedMeta == null) || (updatedMeta.LastModifiedTimestamp < snapshotMeta.LastModifiedTimestamp))
				{
					updatedMeta = snapshotMeta;
				}
			}

			if (updatedMeta != null)
			{
				// Returning here leaves dataLoading set. The load then finishes in
				// ActionGameSaveLoaded.
				SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName(updatedMeta.Title);
				return;
			}
		}
		else
		{
			
		}

		// Nothing to load: the loading ends and the buttons come back.
		this.dataLoading = false;
		// Load comes back only if CheckSave found a save earlier.
		this.btnLoad.interactable = this.dataChecked;
		this.btnSave.interactable = true;
	}

	void CheckSave(GooglePlayResult res)
	{
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= CheckSave;
		if (res.isSuccess)
		{
			GP_SnapshotMeta updatedMeta = null;
			int count = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves.Count;
			for (int i = 0; i < count; i++)
			{
				GP_SnapshotMeta snapshotMeta = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves[i];
				// Uses the same newest-save scan as the load path, so the time shown is the time
				// of the save that Load would restore.
				if ((updatedMeta == null) || (updatedMeta.LastModifiedTimestamp < snapshotMeta.LastModifiedTimestamp))
				{
					updatedMeta = snapshotMeta;
				}
			}

			if (updatedMeta != null)
			{
				this.dataChecked = true;
				this.btnLoad.interactable = true;
				// The timestamp is divided by 1000 before it is formatted as a date.
				this.txtLastSaved.text = TimeManager.ToString(updatedMeta.LastModifiedTimestamp / 1000, TimeManager.TimeFormat.DateTime, true);
			}
		}
		else
		{

		}
	}

	IEnumerator AnimCheckData()
	{
		int i = 0;
		while (!this.dataChecked)
		{
			this.txtLastSaved.text = string.Format(GoogleDocsLocalization.Instance.Get("cloud_check_data"), DOTS[i++ % DOTS.Length]);
			yield return new WaitForSeconds(0.5f);
		}
	}

	IEnumerator AnimLoadData()
	{
		int i = 0;
		while (dataLoading)
		{
			this.txtLastSaved.text = string.Format(GoogleDocsLocalization.Instance.Get("cloud_load_data"), DOTS[i++ % DOTS.Length]);
			yield return new WaitForSeconds(0.5f);
		}
	}
}
