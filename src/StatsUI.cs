/*
 * Builds a localized summary of the global statistics held by GameRoot.Game.ZeroCar and writes it
 * into one Text component, one line per stat.
 */
using System;
using System.Text;
using UnityEngine.UI;

public class StatsUI : MenuPanel {
	public Text output;

	/// <summary>
	/// This runs on every enable, so the text is rebuilt from current values each time the panel
	/// opens and is not refreshed while it stays open.
	/// </summary>
	private void OnEnable() {
		var tempBuilder = new StringBuilder();
		var local = GameRoot.Local;
		var zero = GameRoot.Game.ZeroCar;
		var meterTag = local.GetText("Menu.M");
		var kmTag = local.GetText("Menu.Km");

		// The distance is divided by 1000 and shown with one decimal, so 12345 becomes 12.3
		// followed by the km tag.
		tempBuilder.AppendLine(local.GetText("Stats.TravelDst") + ": " + (zero.globalStats.distanceTravelled / 1000f).ToString("F1") + kmTag);
		tempBuilder.AppendLine(local.GetText("Stats.BestJump") + ": " + zero.globalStats.bestJump.ToString("N0") + meterTag);
		tempBuilder.AppendLine(local.GetText("Stats.TotalJump") + ": " + zero.globalStats.jumpDistance.ToString("N0") + meterTag);
		tempBuilder.AppendLine(local.GetText("Stats.BestDrift") + ": " + zero.globalStats.bestDrift.ToString("N0") + meterTag);
		tempBuilder.AppendLine(local.GetText("Stats.TotalDrift") + ": " + zero.globalStats.driftDistance.ToString("N0") + meterTag);
		tempBuilder.AppendLine(local.GetText("Stats.CashEarned") + ": $" + zero.globalStats.cashEarned.ToString("N0"));
		tempBuilder.AppendLine(local.GetText("Stats.CashSpent") + ": $" + zero.globalStats.cashSpent.ToString("N0"));

		var totalPackets = 0;
		// The totals of all pickup groups are summed, so groups of 10 and 5 show the found count
		// out of 15.
		Array.ForEach(zero.pickups, pickupGroup => totalPackets += pickupGroup.total);
		tempBuilder.AppendLine(local.GetText("Stats.PacketsFound") + ": " + zero.globalStats.packetsFound + "/" + totalPackets);

		output.text = tempBuilder.ToString();
	}
}
