/// <summary>
/// Contract for UI that takes an item to make active, use or sell; SetActiveItem returns a bool.
/// </summary>
public interface ISetItem
{
	bool SetActiveItem(Item item);

	void UseItem(Item item);
	void SellItem(Item item);
}
