/// <summary>
/// Plain store-item records whose constructors copy their arguments into settable properties
/// without checks. VirtualCurrencyPack also carries the amount and currency id it grants.
/// </summary>
public class VirtualGood
{
    public VirtualGood(string name, string description, string itemId)
    {
        Name = name;
        Description = description;
        ItemId = itemId;
    }

    public string Name { get; set; }
    public string Description { get; set; }
    public string ItemId { get; set; }
}

/// <summary>
/// This is a separate type, not derived from VirtualGood, even though it repeats its three
/// properties.
/// </summary>
public class VirtualCurrencyPack
{
    public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyId)
    {
        Name = name;
        Description = description;
        ItemId = itemId;
        CurrencyAmount = currencyAmount;
        CurrencyId = currencyId;
    }

    public string Name { get; set; }
    public string Description { get; set; }
    public string ItemId { get; set; }
    public int CurrencyAmount { get; set; }
    public string CurrencyId { get; set; }
}
