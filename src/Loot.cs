/// <summary>
/// What an event pays: coins and lives (piston).
/// </summary>
public class Loot
{
	public float coins;
	public float piston;

	public Loot()
	{
	}

	public Loot(float coins, float piston)
	{
		Set(coins, piston);
	}

	public void Set(float coins, float piston)
	{
		this.coins = coins;
		this.piston = piston;
	}

	public void Set(Loot other)
	{
		Set(other.coins, other.piston);
	}

	public void Cross(Loot other)
	{
		coins *= other.coins;
		piston *= other.piston;
	}
}
