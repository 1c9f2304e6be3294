/*
 * Declares the public class Tools in the CCBPay namespace, with no members.
 */
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace QuasaRio.Payment.CCBPay
{
    public class Tools
    {
    }
}
