// One role of data/roles.xml. ID is 1-based; attr1..attr5 are the texts of levels 1 to 5, "a,b".
public class RoleModel
{
	public int ID;
	public string name;
	public string price;
	public string skill;
	public string description;
	public string attr1;
	public string attr2;
	public string attr3;
	public string attr4;
	public string attr5;
}
