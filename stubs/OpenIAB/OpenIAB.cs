// Stand-in for OpenIAB billing: no store is rebuilt, so every purchase is answered unpaid unless a test says otherwise.
using UnityEngine;

namespace OnePF {
	public static class OpenIAB {
		/// <summary>The sku of the last purchase asked for, and whether it was answered paid.</summary>
		public static string LastSku { get; private set; }
		public static bool LastPaid { get; private set; }

		/// <summary>Test-only: when true, purchases are answered paid. Off by default and after Reset.</summary>
		public static bool TestAnswerPaid { get; set; }

		public static void purchaseProduct(string sku, string developerPayload) {
			bool paid = TestAnswerPaid;
			Debug.Log("OpenIAB: purchase of " + sku + (paid ? " answered paid (test)" : " answered unpaid: billing is not available"));
			LastSku = sku;
			LastPaid = paid;
		}

		/// <summary>Test-only: back to unpaid answers with nothing bought.</summary>
		public static void Reset() {
			LastSku = null;
			LastPaid = false;
			TestAnswerPaid = false;
		}
	}
}
