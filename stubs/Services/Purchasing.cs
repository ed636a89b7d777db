// Stand-in for Unity IAP (UnityEngine.Purchasing): the store never takes payment, so a click on an
// IAPButton always fails as unpaid. Only a test's own call may complete a paid purchase.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
	public class Product
	{
		public readonly string id;
		public Product(string id) { this.id = id; }
	}

	public enum PurchaseFailureReason { PaymentDeclined }

	public class IAPButton : MonoBehaviour
	{
		public string productId;
		public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
		public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

		void Awake()
		{
			Button button = GetComponent<Button>();
			if (button)
				button.onClick.AddListener(PurchaseProduct);
		}

		public void PurchaseProduct()
		{
			Console.WriteLine($"[store] {productId}: unpaid, the purchase failed");
			onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.PaymentDeclined);
		}

		/// <summary>For tests only: the store answers that this product was paid for.</summary>
		public void CompletePaidPurchaseForTest() => onPurchaseComplete.Invoke(new Product(productId));
	}
}
