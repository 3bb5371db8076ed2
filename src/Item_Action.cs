/// <summary>
/// Item subtype that adds empty Start and Update methods.
/// </summary>
public class Item_Action : Item {
	
    void Start()
    {
    }
	
	void Update () {
	
	}
}
