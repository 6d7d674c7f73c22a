/*
 * Static store addresses the game uses to send players to rate the app or to gift it.
 */
using UnityEngine;

[System.Serializable]
public class URLs {

	public static string appReviewURL = "http://itunes.apple.com/app/bbdreamland/id000000000?mt=8&ls=1";	
	public static string giftApp = "https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=000000000&productType=C&pricingParameter=STDQ";
}
