/*
 * Item data for slot UI with sale, count, name, type and description fields, and a lookup from an
 * attribute code to localized text.
 */
using System;

public class Item : MyUI_SlotData {
	public int SalePrice;


    public int count;
    public string Name;
    public int Type;
    public int IsAdd;
    public int IsSale;
    public string Des;
    public string DesAth;
    public string GetPropertyName(int type)
    {
        // Codes 1 through 15 map to text id code + 9. For example, type 8 reads GetText(17). Any
        // other code returns string.Empty.
        switch (type)
        { 

            case 1:
            	return TextInGame.GetText(10);
            case 2:
            	return TextInGame.GetText(11);
            case 3:
            	return TextInGame.GetText(12);
            case 4:
            	return TextInGame.GetText(13);
            case 5:
				return TextInGame.GetText(14);
			case 6:
				return TextInGame.GetText(15);
			case 7:
				return TextInGame.GetText(16);
			case 8:
				return TextInGame.GetText(17);
			case 9:
				return TextInGame.GetText(18);
			case 10:
				return TextInGame.GetText(19);
			case 11:
				return TextInGame.GetText(20);
			case 12:
				return TextInGame.GetText(21);
			case 13:
				return TextInGame.GetText(22);
			case 14:
				return TextInGame.GetText(23);
			case 15:
            	return TextInGame.GetText(24);
			default:
				return string.Empty;
				
        }
    }
}
