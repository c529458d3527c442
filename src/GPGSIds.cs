#pragma warning disable 1591

// This file is auto-generated as part of the build process.
// DO NOT MANUALLY EDIT THIS FILE. It may be overwritten!
//

public static class GPGSIds {
        /// <summary>
        /// Achievement and leaderboard ids for Google Play Games; the string values are what the
        /// service receives.
        /// </summary>
        public const string achievement_score_10 = "ACHIEVEMENT_SCORE_10_ID";
        public const string achievement_score_3 = "ACHIEVEMENT_SCORE_3_ID";
        public const string leaderboard_high_scores = "LEADERBOARD_HIGH_SCORES_ID";
        public const string achievement_score_5 = "ACHIEVEMENT_SCORE_5_ID";
        public const string achievement_score_15 = "ACHIEVEMENT_SCORE_15_ID";
        public const string achievement_score_20 = "ACHIEVEMENT_SCORE_20_ID";
}
