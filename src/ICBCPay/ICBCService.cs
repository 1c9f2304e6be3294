/*
 * Carries an IServiceCollection in a settable property; the empty constructor leaves it null until
 * assigned.
 */
using Microsoft.Extensions.DependencyInjection;

namespace QuasaRio.Payment.ICBCPay
{
    /// <summary>
    /// 'ICBCService'服务配置模型
    /// </summary>
    public class ICBCService
    {
        /// <summary>
        /// 服务集合
        /// </summary>
        public IServiceCollection ServiceCollection { get; set; }

        public ICBCService()
        {
        }
    }
}
