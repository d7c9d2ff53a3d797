/// <summary>
/// Offers the energy booster: for its minutes energy refills twice as fast and a tournament round
/// costs less.
/// </summary>
public class BoosterEnergyDialog : BoosterDialog<BoosterEnergyDialog>
{
	protected override Boosters Booster { get { return Boosters.Energy; } }

	protected override string DurationKey { get { return "booster_energy_x_minutes"; } }
}
