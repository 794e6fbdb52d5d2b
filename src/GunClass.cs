/// <summary>
/// A gun of the shop: its id, name, damage and price in coins.
/// </summary>
public class GunClass {

	string name;
	int damage;

	public GunClass(int id, string name, int damage, int price) {
		Id = id;
		this.name = name;
		this.damage = damage;
		Price = price;
	}

	public int Id { get; private set; }
	public int Price { get; private set; }
}
