/*
 * Edits the stored payment record. Prepare shows its total and last payment time, and ApplyCheat
 * writes back only the fields that have values, then stores the record again under the same
 * "Payment" key.
 */
using Zenject;
using com.calnero.managers.cheatManager;
using FluxCore.DataGenerator;
using FluxCore.Adaptors;

public class CheatPayment : BaseCheat
{
    [Inject] private DataManager _dataManager;

    public override void ApplyCheat()
    {
        var data = _dataManager.GetData<FluxPaymentData>("Payment");
        var total = CheatArgumentHelper.GetIntArgument(this, "TotalPayment");
        if (total.HasValue)
        {
            data.TotalPayment = total.Value;
        }
        var lastPayment = CheatArgumentHelper.GetIntArgument(this, "LastPaymentTime");
        if (lastPayment.HasValue)
        {
            data.LastPaymentTime = lastPayment.Value;
        }

        _dataManager.SetData("Payment", data);
    }

    public override void Prepare()
    {
        var data = _dataManager.GetData<FluxPaymentData>("Payment");
        CheatArgumentHelper.SetIntArgument(this, "TotalPayment", data.TotalPayment);
        CheatArgumentHelper.SetIntArgument(this, "LastPaymentTime", data.LastPaymentTime);
        // A time of 0 or less gets no info line. Any other time is shown as a date in the RFC 1123
        // "R" format.
        if (data.LastPaymentTime > 0)
        {
            CheatArgumentHelper.SetInfo(this, "LastPaymentTime", FluxCore.Adaptors.TimeUtils.SecondsToDateTime(data.LastPaymentTime).ToString("R"));
        }
    }
}
