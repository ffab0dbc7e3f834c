/*
 * Loads XML text assets from Resources and turns each child element of itemslist/items into a
 * model: a list of roles, a dictionary of items, or a list of store entries. All three methods
 * follow the same steps: load the asset, parse it with no resolver, select the items node, then
 * read named attributes from each element. They differ only in asset path, attribute set and
 * result type. A missing asset, node or attribute, or a number that does not parse, throws rather
 * than being skipped.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ParserUtil
{
    public ParserUtil()
    {
    }

    public  List<RoleModel> parserRoles() {
        //读取xml文档
        TextAsset textAsset = Resources.Load("data/roles", typeof(TextAsset)) as TextAsset;

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver set, external entities or DTDs that the file references are not
        // fetched.
        xmlDoc.XmlResolver = null;
        // If no TextAsset exists at data/roles, textAsset is null and reading its text throws
        // here.
        xmlDoc.LoadXml(textAsset.text);
        // SelectSingleNode returns null when itemslist or its items child is missing, so the
        // chained call throws.
        XmlNode rootNode = xmlDoc.SelectSingleNode("itemslist").SelectSingleNode("items");
        XmlNodeList xmlNode = rootNode.ChildNodes;
        List<RoleModel> modelList = new List<RoleModel>();
        RoleModel model = null;

        // Every child of items is cast to XmlElement, so a comment node there would throw
        // InvalidCastException.
        foreach (XmlElement xe1 in xmlNode) //遍历所有子节点 
        {
            // GetNamedItem returns null for an absent attribute, so each attribute read below is
            // required.
            XmlAttributeCollection xmlAttributeCollection = xe1.Attributes;
            model = new RoleModel();

            //id
            int id = int.Parse(xmlAttributeCollection.GetNamedItem("id").Value);
            model.ID = (id);
            //name
            string name = xmlAttributeCollection.GetNamedItem("name").Value;
            model.name = (name);

            string price = xmlAttributeCollection.GetNamedItem("price").Value;
            model.price = (price);

            string skill = xmlAttributeCollection.GetNamedItem("skill").Value;
            model.skill = (skill);

            //description
            string description = xmlAttributeCollection.GetNamedItem("description").Value;
            model.description = (description);
            //attr1
            string attr1 = xmlAttributeCollection.GetNamedItem("attr1").Value;
            model.attr1 = (attr1);
            //attr2
            string attr2 = xmlAttributeCollection.GetNamedItem("attr2").Value;
            model.attr2 = (attr2);
            //attr3
            string attr3 = xmlAttributeCollection.GetNamedItem("attr3").Value;
            model.attr3 = (attr3);
            //attr4
            string attr4 = xmlAttributeCollection.GetNamedItem("attr4").Value;
            model.attr4 = (attr4);
            //attr5
            string attr5 = xmlAttributeCollection.GetNamedItem("attr5").Value;
            model.attr5 = (attr5);

            modelList.Add(model);

        }
        return modelList;
    }

	/// <summary>
	/// Same layout as parserRoles, except that the caller supplies the asset path and results are
	/// keyed by each Item's itemId.
	/// </summary>
	public  Dictionary<string,Item> parserItems (string path)
	{
		//读取xml文档
		TextAsset textAsset = Resources.Load (path, typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (textAsset.text);
		XmlNode rootNode = xmlDoc.SelectSingleNode ("itemslist").SelectSingleNode ("items");
		XmlNodeList xmlNode = rootNode.ChildNodes;
	
		Dictionary<string,Item> itemDic = new Dictionary<string, Item> ();

		Item item = null;

		foreach (XmlElement xe1 in xmlNode) {//遍历所有子节点 
			XmlAttributeCollection xmlAttributeCollection = xe1.Attributes;

			//id
			string id = xmlAttributeCollection.GetNamedItem ("id").Value;
			// Dictionary.Add below throws ArgumentException when two elements produce the same
			// itemId.
			item = new Item (id);
			//name
			item.itemName = xmlAttributeCollection.GetNamedItem ("name").Value;
			//price
			item.price = int.Parse (xmlAttributeCollection.GetNamedItem ("price").Value);
			//currencytype
			item.currencyType = (CurrencyType)int.Parse (xmlAttributeCollection.GetNamedItem ("currencyType").Value);
			//description
			item.description = xmlAttributeCollection.GetNamedItem ("description").Value;
			//iconName
			
			item.iconName = xmlAttributeCollection.GetNamedItem ("iconName").Value;
			//add item to dictionary
			itemDic.Add (item.itemId, item);
			item.Show();
		}
	
		return itemDic;
		
	}
    /// <summary>
    /// Reads data/store; as with roles, price is kept as a string rather than parsed.
    /// </summary>
    public List<StoreItemModel> parserStoreItems()
    {
        TextAsset textAsset = Resources.Load("data/store", typeof(TextAsset)) as TextAsset;

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(textAsset.text);
        XmlNode rootNode = xmlDoc.SelectSingleNode("itemslist").SelectSingleNode("items");
        XmlNodeList xmlNode = rootNode.ChildNodes;
        List<StoreItemModel> modelList = new List<StoreItemModel>();
        StoreItemModel model = null;

        foreach (XmlElement xe1 in xmlNode) //遍历所有子节点 
        {
            XmlAttributeCollection xmlAttributeCollection = xe1.Attributes;
            model = new StoreItemModel();

            //id
            int id = int.Parse(xmlAttributeCollection.GetNamedItem("id").Value);
            // Role and store ids are parsed as integers, so a non-numeric id throws
            // FormatException.
            model.ID = (id);

            string bigIconName = xmlAttributeCollection.GetNamedItem("bigIconName").Value;
            model.bigIconName = (bigIconName);

            string smallIconName = xmlAttributeCollection.GetNamedItem("smallIconName").Value;
            model.smallIconName = (smallIconName);

            string price = xmlAttributeCollection.GetNamedItem("price").Value;
            model.price = (price);
            
            string title = xmlAttributeCollection.GetNamedItem("title").Value;
            model.title = (title);

            string description = xmlAttributeCollection.GetNamedItem("description").Value;
            model.description = (description);

            string buttonIconName = xmlAttributeCollection.GetNamedItem("buttonIconName").Value;
            model.buttonIconName = (buttonIconName);

            modelList.Add(model);

        }
        return modelList;
    }
}
