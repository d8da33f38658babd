// Stand-in for the carrier's SMS payment SDK, the Android plug-in behind the game's Platform.smsPay and Platform.getPrice.
// It takes no money: every pay request is answered "fail|0" (unpaid) AnswerDelay seconds later (real time), through
// GameObject.Find("PluyginNotify").SendMessage("PaySucceed", ...), as the native side answers with UnitySendMessage.
// Only a test may make it answer paid ("Succeed|<price in fen>"), by calling CarrierBilling.AnswerPaidForTests(true);
// nothing in src, host or stubs calls that. Prices are in fen (1/100 yuan).
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
	public static class CarrierBilling
	{
		// A carrier's SMS payment takes some seconds: the pay shade's 60-second count is seen going down meanwhile.
		public const float AnswerDelay = 5f;

		static bool answerPaid;
		static CarrierBillingAnswers answers;

		// The price list the SDK hands the game: price name -> prices in fen. A single price is one value;
		// "price_interval" holds the price steps the tables index; "price_stage" holds the unlock price of each stage,
		// chapter after chapter (StagesPerChapter to a chapter).
		public const int StagesPerChapter = 7;

		public static Dictionary<string, int[]> GetPriceList()
		{
			Dictionary<string, int[]> prices = new Dictionary<string, int[]>();
			prices["price_interval"] = new int[] { 100, 200, 400, 600, 800, 1000, 1200, 1500, 1800, 2000, 2500, 3000 };
			prices["price_guanyu"] = new int[] { 800 };
			prices["price_zhangfei"] = new int[] { 800 };
			prices["price_coin1"] = new int[] { 200 };
			prices["price_coin2"] = new int[] { 600 };
			prices["price_mandu1"] = new int[] { 200 };
			prices["price_mandu2"] = new int[] { 400 };
			prices["price_levelup_max"] = new int[] { 1000 };
			int[] stages = new int[10 * StagesPerChapter];
			for (int i = 0; i < stages.Length; i++)
			{
				// the game reads a stage price of 100 or more as coins: the last stages of a chapter open for 500 coins
				stages[i] = i % StagesPerChapter < 4 ? 200 : 50000;
			}
			prices["price_stage"] = stages;
			return prices;
		}

		// Asks the player's carrier to charge priceFen; the answer comes back later through PluyginNotify.PaySucceed.
		public static void Pay(string title, string desc, string priceFen, string extra)
		{
			Debug.Log("CarrierBilling: pay request \"" + title + "\" " + priceFen + " fen");
			if (answers == null)
			{
				GameObject go = new GameObject("CarrierBilling");
				Object.DontDestroyOnLoad(go);
				answers = go.AddComponent<CarrierBillingAnswers>();
			}
			string message = answerPaid ? "Succeed|" + (string.IsNullOrEmpty(priceFen) ? "0" : priceFen) : "fail|0";
			answers.Add(message, Time.realtimeSinceStartup + AnswerDelay);
		}

		public static void AnswerPaidForTests(bool paid)
		{
			answerPaid = paid;
		}
	}

	// The native side's answers waiting to be sent.
	public class CarrierBillingAnswers : MonoBehaviour
	{
		List<KeyValuePair<string, float>> pending = new List<KeyValuePair<string, float>>();

		public void Add(string message, float due)
		{
			pending.Add(new KeyValuePair<string, float>(message, due));
		}

		void Update()
		{
			while (pending.Count > 0 && Time.realtimeSinceStartup >= pending[0].Value)
			{
				string message = pending[0].Key;
				pending.RemoveAt(0);
				GameObject notify = GameObject.Find("PluyginNotify");
				if (notify != null)
				{
					notify.SendMessage("PaySucceed", message, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					Debug.LogWarning("CarrierBilling: no PluyginNotify to answer " + message);
				}
			}
		}
	}
}
