using UnityEngine;
using System.Collections.Generic;
using Billing;

/// <summary>
/// 통신사 결제 SDK 와의 다리. 가격표를 받아 두고, 결제 요청을 넘긴다.
/// 결제 결과는 SDK 가 PluyginNotify.PaySucceed 로 돌려준다.
/// </summary>
public class Platform
{
	public string version = string.Empty;

	/// <summary>
	/// true 면 결제 없이 성공 처리 (디버그용). 출시본에서는 항상 false.
	/// </summary>
	public bool pay_debug = false;

	public bool show_price = true;

	//가격 (원 단위)
	public List<int> price_interval = new List<int>();
	public int price_guanyu;
	public int price_zhangfei;
	public int price_coin1;
	public int price_coin2;
	public int price_mandu1;
	public int price_mandu2;
	public int price_levelup_max;
	public int[][] price_stage = new int[0][];

	/// <summary>
	/// SDK 에서 가격표를 받는다 (분 단위 -> 원 단위).
	/// </summary>
	public void getPrice()
	{
		Dictionary<string, int[]> prices = CarrierBilling.GetPriceList();

		price_interval = new List<int>(Yuan(prices["price_interval"]));
		price_guanyu = Yuan(prices["price_guanyu"])[0];
		price_zhangfei = Yuan(prices["price_zhangfei"])[0];
		price_coin1 = Yuan(prices["price_coin1"])[0];
		price_coin2 = Yuan(prices["price_coin2"])[0];
		price_mandu1 = Yuan(prices["price_mandu1"])[0];
		price_mandu2 = Yuan(prices["price_mandu2"])[0];
		price_levelup_max = Yuan(prices["price_levelup_max"])[0];

		int[] stages = Yuan(prices["price_stage"]);
		price_stage = new int[stages.Length / CarrierBilling.StagesPerChapter][];
		for (int i = 0; i < price_stage.Length; i++)
		{
			price_stage[i] = new int[CarrierBilling.StagesPerChapter];
			System.Array.Copy(stages, i * CarrierBilling.StagesPerChapter, price_stage[i], 0, CarrierBilling.StagesPerChapter);
		}
	}

	/// <summary>
	/// 결제 요청. 결과는 PluyginNotify 로 온다. 기다리는 동안 PAY_SHADE 를 띄운다.
	/// </summary>
	public void smsPay(string title, string desc, string price, string extra)
	{
		PluyginNotify.instance.Control_PayShade(true);
		CarrierBilling.Pay(title, desc, price, extra);
	}

	static int[] Yuan(int[] fen)
	{
		int[] yuan = new int[fen.Length];
		for (int i = 0; i < fen.Length; i++)
		{
			yuan[i] = fen[i] / 100;
		}
		return yuan;
	}
}
