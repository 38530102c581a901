/*
 * Builds a newspaper from the data with the entered id, which defaults to 0, and puts it in the
 * mailbox.
 */
using        com.calnero.managers.cheatManager;
using        Zenject;
using com.calnero.managers.exchangeManager;

public class CheatNewspaper : BaseCheat
{
    [Inject] private NewspaperManager       _newspaperManager;


    public override void Prepare()
    {
        CheatArgumentHelper.SetIntArgument(this, "NewspaperDataId", 0);
    }

    public override void ApplyCheat()
    {
        var newspaperData = _newspaperManager.GetNewspaperData(CheatArgumentHelper.GetIntArgument(this, "NewspaperDataId").Value);

        // Data with no rewards gets a 500 coin currency reward before the newspaper is created.
        if (newspaperData.Rewards.Count == 0)
        {
            newspaperData.Rewards.Add(new ExchangeData(ExchangeType.Currency, (int)CurrencyType.Coin, 500));
        }

        _newspaperManager.AddNewspaperToMailbox(_newspaperManager.CreateNewspaperFromData(newspaperData));
    }
}
