// Stand-in for the device's payment service, which cannot be had here. The game reaches it through
// the device (AndroidJavaObject.Call<bool>("pay", price, name)); it answers UNPAID. Only a test, by
// its own call, sets Paid; nothing else does (no start, setting or command).
namespace UnityEngine
{
    static class Billing
    {
        internal static bool Paid;

        public static bool Pay()
        {
            Debug.Log("payment service: " + (Paid ? "paid" : "unpaid"));
            return Paid;
        }
    }
}
