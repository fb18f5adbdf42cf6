// Stand-in for the in-app billing controller: no store is reached and every purchase answers
// unpaid. Only a test's own call to AnswerPaidForTest makes it answer paid.
using System;

namespace ZALNERIO
{
    public static class IAPCtrl
    {
        private static bool paid;

        public static void AnswerPaidForTest(bool value)
        {
            paid = value;
        }

        public static void BuyProduct(string productId, Action<bool> callBack)
        {
            Console.WriteLine("Billing: " + productId + (paid ? " paid" : " unpaid"));
            callBack(paid);
        }
    }
}
