// One exchange of the exchange centre: exchangeNum of debrisItem for one exchangeItem.
public class ExchangeModel
{
	public Item exchangeItem;
	public Item debrisItem;
	public int exchangeNum;
	public bool isExchangeAgain;
}
