namespace QuasaRio.Payment.NingBoPay.Payment
{
    /// <summary>
    /// 宁波银行支付服务
    /// </summary>
    public interface INingBoPayment
    {
    }
}
