// Stand-in for the device's payment service, which cannot be had here. The game reaches it through
// the device (AndroidJavaObject.Call<bool>("pay", price, name)); it answers UNPAID. Only the tests
// make it answer paid: they start the player with the test switch GAME_TESTS_BILLING_PAID=1.
using System;

namespace UnityEngine
{
    static class Billing
    {
        public static bool Pay()
        {
            bool paid = Environment.GetEnvironmentVariable("GAME_TESTS_BILLING_PAID") == "1";
            Debug.Log("payment service: " + (paid ? "paid" : "unpaid"));
            return paid;
        }
    }
}
