/*
 * Integer orders for popup queue entries, mostly spaced by 100 from CutsceneQueue at 0 up to
 * NotifyMe at 1300.
 */
using UnityEngine;

	public static class PopupQueueOrders
	{
		public const int NotifyMe = 1300;
		public const int Support = 1200;
		public const int RelaseNews=1100;
		public const int Comeback=1000;
		public const int BoosterClaim = 900;
		public const int DeliveryEventFinish=800;
		public const int DeliveryEvent=700;
		/// <summary>
		/// Values 801 and 701 sit one above their Delivery counterparts, so each keeps a distinct
		/// order while staying adjacent.
		/// </summary>
		public const int OrangeEventFinish=801;
		public const int OrangeEvent=701;
		public const int SpecialOffer=600;
		public const int RateApp=500;
		public const int FacebookNotConnected=400;
		public const int Newspaper=300;
		public const int CommunityNews=200;
		public const int BecomeTester=100;
		public const int CutsceneQueue=0;
	}
