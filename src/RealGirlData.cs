using System;
using UnityEngine;

/// <summary>
/// 실제 여자 데이터: "Real" 시트의 index + 2 행. 효과와 가격은 AppData.RealLevel[Index] 기준
/// </summary>
public class RealGirlData
{
	private const string SHEET = "Real";

	/// <summary>
	/// 실제 여자 수 (GirlManager 가 설정)
	/// </summary>
	public static int Count { get; set; }

	public int Index { get; private set; }
	public int ImageIndex { get; private set; }

	/// <summary>
	/// 최대 레벨. 0 이면 제한 없음
	/// </summary>
	public int MaxLevel { get; private set; }

	/// <summary>
	/// 목록에서 보여주는 슬롯 (UIRealListItem 이 설정)
	/// </summary>
	public int SlotIndex { get; set; }

	private string nameKey;
	private float effectBase;
	private float effectStep;
	private string effectXKey;
	private string effectYKey;
	private double priceBase;
	private double priceRate;

	private int Level { get { return AppData.RealLevel[Index]; } }

	/// <summary>
	/// 열: A 이름 키, B 이미지, C 최대 레벨, D 1레벨 효과(%), E 레벨당 효과, F 효과 설명 키, G 부가 설명 키, H 가격, I 가격 증가율
	/// </summary>
	public void InitWithDocs(int index) {
		this.Index = index;
		int row = index + 2;
		this.nameKey = GoogleDocAPI.GetValue<string>(SHEET, row, 1);
		this.ImageIndex = GoogleDocAPI.GetValue<int>(SHEET, row, 2);
		this.MaxLevel = GoogleDocAPI.GetValue<int>(SHEET, row, 3);
		this.effectBase = GoogleDocAPI.GetValue<float>(SHEET, row, 4);
		this.effectStep = GoogleDocAPI.GetValue<float>(SHEET, row, 5);
		this.effectXKey = GoogleDocAPI.GetValue<string>(SHEET, row, 6);
		this.effectYKey = GoogleDocAPI.GetValue<string>(SHEET, row, 7);
		this.priceBase = GoogleDocAPI.GetValue<double>(SHEET, row, 8);
		this.priceRate = GoogleDocAPI.GetValue<double>(SHEET, row, 9, 1);
	}

	public string Name { get { return GoogleDocsLocalization.Instance.Get(this.nameKey); } }

	/// <summary>
	/// 효과 (%). 보유하지 않으면 0
	/// </summary>
	public float EffectX { get { return this.Level > 0 ? this.effectBase + this.effectStep * (this.Level - 1) : 0; } }

	public string EffectXDesc { get { return string.Format(GoogleDocsLocalization.Instance.Get(this.effectXKey), this.EffectX); } }

	public string EffectYDesc { get { return GoogleDocsLocalization.Instance.Get(this.effectYKey); } }

	public Sprite Image { get { return ResourceCache.Load<Sprite>("Atlas/AtlasReal", string.Format("real_{0:00}", this.ImageIndex)); } }

	public Sprite Icon { get { return ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("real_icon_{0:00}", this.ImageIndex)); } }

	/// <summary>
	/// 다음 레벨 가격 (보석). 최대 레벨이면 0
	/// </summary>
	public int Price {
		get {
			if (this.MaxLevel > 0 && this.Level >= this.MaxLevel) return 0;
			return (int)Math.Round(this.priceBase * Math.Pow(this.priceRate, this.Level - 1));
		}
	}
}
