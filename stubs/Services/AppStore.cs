// Stand-in for the in-app store: prices come from a catalogue the host fills; nothing is ever paid.
using System;
using System.Collections.Generic;

public static class AppStore
{
	// Host side: product id -> formatted price.
	public static Dictionary<string, string> catalogue = new Dictionary<string, string>();

	// The prices of the asked products that the catalogue has.
	public static Dictionary<string, string> QueryPrices(IEnumerable<string> productIds)
	{
		Dictionary<string, string> prices = new Dictionary<string, string>();
		foreach (string id in productIds)
		{
			string price;
			if (id != null && catalogue.TryGetValue(id, out price))
			{
				prices[id] = price;
			}
		}
		return prices;
	}

	public static bool Purchase(string productId)
	{
		Console.WriteLine("Purchase not completed: " + productId);
		return false;
	}
}
