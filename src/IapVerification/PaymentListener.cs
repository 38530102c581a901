using UnityEngine;
using UnityEngine.Purchasing;

namespace IapVerification
{
    /// <summary>
    /// Checks the receipts of purchases before their contents are given.
    /// </summary>
    public class PaymentListener : MonoBehaviour
    {
        public bool IsReceiptValid(string receipt)
        {
            return Store.ValidateReceipt(receipt);
        }
    }
}
