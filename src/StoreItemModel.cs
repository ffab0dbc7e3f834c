// One entry of data/store.xml. ID is a PropType (bought with diamonds) or a ChargeID (paid goods).
public class StoreItemModel
{
	public int ID;
	public string bigIconName;
	public string smallIconName;
	public string price;
	public string title;
	public string description;
	public string buttonIconName;
}
