/*
 * Formats money for display: Simplified Chinese uses suffixes from the Names table keyed by power
 * of ten, other languages use grouped digits below 10^9 and mantissa-plus-exponent text above.
 */
using System;
using System.Collections.Generic;
using Common.Base;
using Common.Project;
using UnityEngine;

public class MoneyFormat : Singleton<MoneyFormat> 
{
	Dictionary<int, string> Names = new Dictionary<int, string>();

	public MoneyFormat()
	{
		Names[8] = "亿";
		Names[12] = "兆";
		Names[16] = "京";
		Names[20] = "垓";
		Names[24] = "杼";
		Names[28] = "穰";
		Names[32] = "沟";
		Names[36] = "涧";
		Names[40] = "正";
		Names[44] = "载";
		Names[48] = "极";
		Names[52] = "恒河沙";
	}

	public string Format(double money)
	{
		if (LocalizationManager.GetInstance().language == SystemLanguage.ChineseSimplified)
		{
			return FormatForChinese(money);
		}

		// n is the decimal exponent, e.g. 1234567890 gives n = 9 and prints "1.23456789 E9".
		int n = (int)Math.Floor(Math.Log10(money));
		if (n < 9)
		{
			return ((uint) money).ToString("N0");
		}

		double main = money / Math.Pow(10, n);
		return string.Format("{0:#.########} E{1}", main, n);
	}

	public string FormatForChinese(double money)
	{
		int n = (int)Math.Floor(Math.Log10(money));
		// Below 10^16 only keys 8 and 12 can match, e.g. 123456789 has n = 8 and becomes
		// "1.234568" plus Names[8].
		if (n < 16)
		{
			int key = 0;
			foreach (var p in Names)
			{
				if (n >= p.Key)
				{
					key = p.Key;
				}
			}

			if (key > 0)
			{
				double main = money / Math.Pow(10, key);
				return string.Format("{0:#.######}", main) + Names[key];	
			}
			else
			{
				// Amounts under 10^8 match no key and print rounded with no fraction.
				return string.Format("{0:0}", money);
			}
		}
		else
		{
			double main = money / Math.Pow(10, n);
			return string.Format("{0:#.########} E{1}", main, n);		
		}
	}
}
