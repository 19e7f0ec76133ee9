/*
 * Shows free coins earned from two offerwalls. Index 0 goes through TapjoyHandler and index 1
 * through IgaworksManager. The coin array holds the pending amount for each source, and each
 * property setter updates the amount, the button state and the label together. Start registers a
 * balance callback, and Show refreshes the balance and asks for a reward update. Awake shortens
 * the box to 440 and hides the controls for index 1.
 */
#region Using
using UnityEngine;
using UnityEngine.UI;
#endregion

public class FreeChargerPopup : BasePopup
{
	#region Public Fields
    public RectTransform tmBox;
	public Button[] btnCharger;
	public Button[] btnCoin;
	public Text[] txtCoin;
	#endregion

	#region Private Fields
	/// <summary>
	/// Element 0 backs TnkCoin and element 1 backs AdPopcornCoin.
	/// </summary>
	int[] coin = new int[2];
	#endregion

	#region Properties
	public static FreeChargerPopup Instance { get; private set; }

	public int TnkCoin
	{
		get { return this.coin[0]; }
		set
		{
			this.coin[0] = value;
			// The collect button is enabled only while the amount is positive.
			btnCoin[0].interactable = coin[0] > 0;
			// The same value coin[0] fills both placeholders of the format.
			txtCoin[0].text = string.Format(GoogleDocsLocalization.Instance.Get("free_coin_charger_change"), coin[0], this.coin[0]);
		}
	}

	public int AdPopcornCoinTotal
	{
		get;
		set;
	}

	public int AdPopcornCoin
	{
		get { return this.coin[1]; }
		set
		{
			this.coin[1] = value;
			btnCoin[1].interactable = coin[1] > 0;
			// Fills the format with the total and the pending amount, unlike TnkCoin, which fills
			// both with the same value.
			txtCoin[1].text = string.Format(GoogleDocsLocalization.Instance.Get("free_coin_charger_change"), AdPopcornCoinTotal, this.coin[1]);
		}
	}
	#endregion

	#region Unity Framework
	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		Vector2 v = tmBox.sizeDelta;
		v.y = 440.0f;
		tmBox.sizeDelta = v;
        btnCharger[1].gameObject.SetActive(false);
        btnCoin[1].gameObject.SetActive(false);
	}

    protected override void Start()
    {
        base.Start();
        // The balance callback can update TnkCoin at any time after Start, not only while the
        // popup is open.
        TapjoyHandler.Instance.Init((balance) =>
        {
            TnkCoin = balance;
        });
    }

	public override void Show()
	{
		base.Show();

        TnkCoin = TapjoyHandler.Instance.Balance;
		AdPopcornCoin = 0;

		IgaworksManager.Instance.UpdateReward();
	}
	#endregion

	#region Public Methods
	public void OnBtnFreeCoin(int index)
	{
		switch (index)
		{
			case 0:
                TapjoyHandler.Instance.ShowOfferwall();
				break;
			case 1:
				IgaworksManager.Offerwall();
				break;
		}
	}

	public void OnBtnGetCoin(int index)
	{
		switch (index)
		{
			case 0:
                if (TnkCoin > 0)
                {
                    // Spends the whole balance. The callback credits the spent amount to
                    // AppData.Coin, then reads the balance again into TnkCoin.
                    TapjoyHandler.Instance.Spend(TnkCoin, (amount) =>
                    {
                        AppData.Coin += amount;
                    TnkCoin = TapjoyHandler.Instance.Balance;
                    });
                }
				break;
			case 1:
                if (AdPopcornCoin > 0)
                {
				    IgaworksManager.Instance.GetReward();
                }
				break;
		}
		// The button is disabled at once, whatever branch ran. Only a later setter call with a
		// positive amount enables it again.
		btnCoin[index].interactable = false;
	}

    public void GetCoin(int index)
    {
        switch (index)
        {
            case 0:
                // Credits the pending amount straight to AppData.Coin and clears it. Index 1 does
                // nothing here.
                AppData.Coin += TnkCoin;
                TnkCoin = 0;
                break;
            case 1:
                break;
        }
    }
	#endregion
}
