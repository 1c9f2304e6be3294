/*
 * Token reply whose expiry arrives as Unix milliseconds and is read back as local time.
 */
using Newtonsoft.Json;
using System;

namespace QuasaRio.Payment.NingBoPay.Models
{
    internal class DeveloperToken
    {
        [JsonProperty("expirein")]
        public long Expirein { get; set; }
        /// <summary>
        /// 毫米级
        /// </summary>
        public DateTime ExpireinTime { get { return DateTimeOffset.FromUnixTimeMilliseconds(Expirein).LocalDateTime; } }
        /// <summary>
        /// Seconds left minus a 120-second margin: ten minutes to expiry gives 600 - 120 = 480; it
        /// turns negative two minutes early.
        /// </summary>
        public int SurplusTime { get { return (int)(ExpireinTime - DateTime.Now).TotalSeconds - 120; } }
        public string APP_Token { get; set; } = string.Empty;

        public string SyncKey { get; set; } = string.Empty;

        public string CntrKey { get; set; } = string.Empty;
    }
}
