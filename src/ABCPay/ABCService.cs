/*
 * Wraps an IServiceCollection in a settable property and has no other members.
 */
using Microsoft.Extensions.DependencyInjection;
using QuasaRio.Payment.ABCPay.Merchant;

namespace QuasaRio.Payment.ABCPay
{
    public class ABCService
    {
        /// <summary>
        /// 服务集合
        /// </summary>
        public IServiceCollection ServiceCollection  { get; set; }
    }
}
