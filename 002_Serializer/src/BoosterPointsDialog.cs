/// <summary>
/// Offers the points booster: for its minutes tournament points count more.
/// </summary>
public class BoosterPointsDialog : BoosterDialog<BoosterPointsDialog>
{
	protected override Boosters Booster { get { return Boosters.Points; } }

	protected override string DurationKey { get { return "booster_points_x_minutes"; } }
}
