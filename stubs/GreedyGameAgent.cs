// Stand-in for the GreedyGame ad SDK (GreedyGame.Runtime): prints the float units it shows or
// removes, and hands out a blank placeholder texture named after the unit id.
using System;
using UnityEngine;

namespace GreedyGame.Runtime
{
	public class GreedyGameAgent
	{
		public static GreedyGameAgent Instance { get; } = new GreedyGameAgent();
		private string currentFloatUnit;

		public void fetchFloatUnit(string unitId)
		{
			currentFloatUnit = unitId;
			Console.WriteLine("[GreedyGame] float unit " + unitId + " shown");
		}

		public void removeCurrentFloatUnit()
		{
			if (currentFloatUnit == null) return;
			Console.WriteLine("[GreedyGame] float unit " + currentFloatUnit + " removed");
			currentFloatUnit = null;
		}

		/// <summary>No unit id, no campaign: the callback gets no texture.</summary>
		public void getNativeUnitTexture(string unitId, Action<Texture2D> callback)
		{
			callback(string.IsNullOrEmpty(unitId) ? null : new Texture2D { name = unitId });
		}
	}
}
