/*
 * Defines one payload class per analytics event, each with fields holding placeholder defaults and
 * a ToArgs method that flattens them into key/value pairs for MelrizaWrapper to merge and send.
 * Generic carries the player-state fields put in front of every event's parameters. Each other
 * class adds an instance id used as the event name and a static isAllowedInRelease flag that
 * decides whether the event is logged in non-debug builds. Values are boxed as string, int, float
 * or bool, the four types MelrizaWrapper.SendEvent converts.
 */
using System.Collections.Generic;

public static class MelrizaEvents
{
    /// <summary>
    /// Player-state block that MelrizaWrapper fills from the game manager and puts ahead of each
    /// event's own parameters; -1 marks a value that was never set.
    /// </summary>
    public class Generic
    {
        public int coins_balance = -1;
        public int tickets_balance = -1;
        public int energy_balance = -1;
        public bool debug_activate;

        public int tickets_limit = -1;
        public int energy_limit = -1;
        public int session_number = -1;

        /// <summary>
        /// Builds a fresh list on every call, which the caller then extends with AddRange, so no
        /// list is shared between events. The keys given here are the parameter names sent out,
        /// independent of the field names.
        /// </summary>
        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("coins_balance", coins_balance),
            new KeyValuePair<string, object>("tickets_balance", tickets_balance),
            new KeyValuePair<string, object>("energy_balance", energy_balance),
            new KeyValuePair<string, object>("debug_activate", debug_activate),
            new KeyValuePair<string, object>("tickets_limit", tickets_limit),
            new KeyValuePair<string, object>("energy_limit", energy_limit),
            new KeyValuePair<string, object>("session_number", session_number),
        };

    }

    public class AdStarted
    {
        /// <summary>
        /// Read from an instance and passed as the event name, while the static flag below is read
        /// through the type.
        /// </summary>
        public readonly string id = "AdStarted";
        /// <summary>
        /// True lets this event be logged in release builds; when false it is only logged in debug
        /// builds.
        /// </summary>
        public static readonly bool isAllowedInRelease = true;

        public AnalyticsManagerV2.AdType type;
        /// <summary>
        /// These "undefined" and -1 defaults are what gets sent for any field the wrapper leaves
        /// unassigned.
        /// </summary>
        public string source = "undefined";

        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("ad_type", type.ToString()),
            new KeyValuePair<string, object>("source", source),
        };
    }

    public class AdViewed
    {
        public readonly string id = "AdViewed";
        public static readonly bool isAllowedInRelease = true;

        public AnalyticsManagerV2.AdType type;
        public string source = "undefined";
        public string reward = "undefined";
        
        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("ad_type", type.ToString()),
            new KeyValuePair<string, object>("source", source),
            new KeyValuePair<string, object>("reward", reward),
        };
    }

    public class Payment
    {
        public readonly string id = "Payment";
        /// <summary>
        /// False, so payment events are only logged from debug builds.
        /// </summary>
        public static readonly bool isAllowedInRelease = false;

        public AnalyticsManagerV2.PaymentType type;
        public string productId = "undefined";
        /// <summary>
        /// -1 stays in the payload only if no price is assigned; the wrapper's Payment method
        /// assigns it.
        /// </summary>
        public float value_in_usd = -1;
        public float gross_amount = -1;
        public string currency_used = "undefined";

        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("type", type.ToString()),
            new KeyValuePair<string, object>("productId", productId),
            new KeyValuePair<string, object>("value_in_usd", value_in_usd),
            new KeyValuePair<string, object>("gross_amount", gross_amount),
            new KeyValuePair<string, object>("currency", currency_used),
        };
    }

    public class Reward
    {
        public readonly string id = "Reward";
        /// <summary>
        /// Also debug-only, like Payment and GameStarted.
        /// </summary>
        public static readonly bool isAllowedInRelease = false;

        public AnalyticsManagerV2.RewardType type;
        public string name = "undefined";
        public int amount = -1;
        public string reward_source = "undefined";
        public string reward_source_product_id = "undefined";
        /// <summary>
        /// Booleans go out from the wrapper as the integers 1 or 0.
        /// </summary>
        public bool was_duplicate;

        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("type", type.ToString()),
            new KeyValuePair<string, object>("name", name),
            new KeyValuePair<string, object>("amount", amount),
            new KeyValuePair<string, object>("reward_source", reward_source),
            new KeyValuePair<string, object>("reward_source_product_id", reward_source_product_id),
            new KeyValuePair<string, object>("was_duplicate", was_duplicate)
        };
    }

    public class GameStarted
    {
        public readonly string id = "GameStarted";
        public static readonly bool isAllowedInRelease = false;

        public string game_id = "undefined";
        public string game_mode = "undefined";
        public string game_mode_specification = "undefined";
        public bool is2v2;
        public string game_type = "undefined";
        public string game_start_cause = "undefined";
        public int score_to_end = -1;
        public string stadium_name = "undefined";
        public string mission_number = "undefined";
        public string mission_name = "undefined";
        public string mission_description = "undefined";
        public string vehicle_selection_menu = "undefined";
        public string arena_selection = "undefined";
        public string helmet_selection = "undefined";
        public string vehicle_skin_selection = "undefined";
        public string tires_selection = "undefined";
        public string match_name = "undefined";

        /// <summary>
        /// The seventeen pairs follow the field order; with the seven generic pairs in front, a
        /// GameStarted event carries 24 parameters.
        /// </summary>
        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("game_id", game_id),
            new KeyValuePair<string, object>("game_mode", game_mode),
            new KeyValuePair<string, object>("game_mode_specification", game_mode_specification),
            new KeyValuePair<string, object>("is2v2", is2v2),
            new KeyValuePair<string, object>("game_type", game_type),
            new KeyValuePair<string, object>("game_start_cause", game_start_cause),
            new KeyValuePair<string, object>("score_to_end", score_to_end),
            new KeyValuePair<string, object>("stadium_name", stadium_name),
            new KeyValuePair<string, object>("mission_number", mission_number),
            new KeyValuePair<string, object>("mission_name", mission_name),
            new KeyValuePair<string, object>("mission_description", mission_description),
            new KeyValuePair<string, object>("vehicle_selection_menu", vehicle_selection_menu),
            new KeyValuePair<string, object>("arena_selection", arena_selection),
            new KeyValuePair<string, object>("helmet_selection", helmet_selection),
            new KeyValuePair<string, object>("vehicle_skin_selection", vehicle_skin_selection),
            new KeyValuePair<string, object>("tires_selection", tires_selection),
            new KeyValuePair<string, object>("match_name", match_name),
        };
    }

    public class TutorialStep
    {
        public readonly string id = "TutorialStep";
        /// <summary>
        /// Allowed in release, like AdStarted, AdViewed and ABTestExperiment; Payment, Reward and
        /// GameStarted are the ones held back.
        /// </summary>
        public static readonly bool isAllowedInRelease = true;

        public int step = -1;
        public string name = "undefined";
        public int group = -1;

        /// <summary>
        /// Step and group are converted to text, so they arrive as string parameters rather than
        /// integers, e.g. step 3 is sent as "3".
        /// </summary>
        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("step_number", step.ToString()),
            new KeyValuePair<string, object>("step_name", name),
            new KeyValuePair<string, object>("step_group", group.ToString()),
        };
    }

    public class ABTestExperiment
    {
        public readonly string id = "ABTestExperiment";
        public static readonly bool isAllowedInRelease = true;

        public string experimentName = "undefined";
        public bool wasOnline = false;
        public string variant = "undefined";

        public List<KeyValuePair<string, object>> ToArgs() => new List<KeyValuePair<string, object>>()
        {
            new KeyValuePair<string, object>("name", experimentName),
            new KeyValuePair<string, object>("variant", variant),
            new KeyValuePair<string, object>("connection_status", wasOnline ? "online" : "offline"),
        };
    }
}
