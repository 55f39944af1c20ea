// Stand-in for the Unity engine's Material: named colour properties, no shader behind them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}
}
