/*
 * Holds only a settable IServiceCollection, with no methods or other state.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.NingBoPay.Models;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;

namespace QuasaRio.Payment.NingBoPay
{
    public class NingBoService
    {
        public IServiceCollection ServiceCollection { get; set; }        
    }
}
