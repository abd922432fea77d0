public static class GPGSIds2 {

	public const string achievement_500_kills_in_a_row = "<achievement_500_kills_in_a_row_id>";



	public const string leaderboard_2 = "<leaderboard_2_id>";



	public const string achievement_50_hits_in_a_row = "<achievement_50_hits_in_a_row_id>";



	public const string achievement_total_expense_of_killing_the_8st_level = "<achievement_total_expense_of_killing_the_8st_level_id>";



	public const string achievement_500_hits_in_a_row = "<achievement_500_hits_in_a_row_id>";



	public const string achievement_total_expense_of_killing_the_4st_level = "<achievement_total_expense_of_killing_the_4st_level_id>";



	public const string achievement_killer_storm_troopers_of_the_2st_level = "<achievement_killer_storm_troopers_of_the_2st_level_id>";



	public const string achievement_total_expense_of_killing_the_3st_level = "<achievement_total_expense_of_killing_the_3st_level_id>";



	public const string achievement_10_hits_in_a_row = "<achievement_10_hits_in_a_row_id>";



	public const string achievement_total_expense_of_killing_the_7st_level = "<achievement_total_expense_of_killing_the_7st_level_id>";



	public const string achievement_killer_landing_ships_of_the_3st_level = "<achievement_killer_landing_ships_of_the_3st_level_id>";



	public const string achievement_25_hits_in_a_row = "<achievement_25_hits_in_a_row_id>";



	public const string achievement_killer_landing_ships_of_the_2st_level = "<achievement_killer_landing_ships_of_the_2st_level_id>";



	public const string achievement_70_hits_in_a_row = "<achievement_70_hits_in_a_row_id>";



	public const string achievement_killer_support_ships_2st_level = "<achievement_killer_support_ships_2st_level_id>";



	public const string achievement_5_kills_in_a_row = "<achievement_5_kills_in_a_row_id>";



	public const string achievement_killer_storm_troopers_of_the_1st_level = "<achievement_killer_storm_troopers_of_the_1st_level_id>";



	public const string achievement_150_hits_in_a_row = "<achievement_150_hits_in_a_row_id>";



	public const string achievement_total_expense_of_killing_the_2st_level = "<achievement_total_expense_of_killing_the_2st_level_id>";



	public const string achievement_100_kills_in_a_row = "<achievement_100_kills_in_a_row_id>";



	public const string achievement_70_kills_in_a_row = "<achievement_70_kills_in_a_row_id>";



	public const string achievement_150_kills_in_a_row = "<achievement_150_kills_in_a_row_id>";



	public const string achievement_killer_btr_3st_level = "<achievement_killer_btr_3st_level_id>";



	public const string achievement_killer_cruisers_3st_level = "<achievement_killer_cruisers_3st_level_id>";



	public const string achievement_killer_landing_ships_of_the_1st_level = "<achievement_killer_landing_ships_of_the_1st_level_id>";



	public const string achievement_killer_support_ships_3st_level = "<achievement_killer_support_ships_3st_level_id>";



	public const string achievement_total_expense_of_killing_the_1st_level = "<achievement_total_expense_of_killing_the_1st_level_id>";



	public const string achievement_killer_bombers_1st_level = "<achievement_killer_bombers_1st_level_id>";



	public const string achievement_10_kills_in_a_row = "<achievement_10_kills_in_a_row_id>";



	public const string achievement_100_hits_in_a_row = "<achievement_100_hits_in_a_row_id>";



	public const string achievement_killer_btr_2st_level = "<achievement_killer_btr_2st_level_id>";



	public const string achievement_killer_cruisers_2st_level = "<achievement_killer_cruisers_2st_level_id>";



	public const string achievement_25_kills_in_a_row = "<achievement_25_kills_in_a_row_id>";



	public const string achievement_killer_bombers_3st_level = "<achievement_killer_bombers_3st_level_id>";



	public const string achievement_total_expense_of_killing_the_6st_level = "<achievement_total_expense_of_killing_the_6st_level_id>";



	public const string achievement_killer_bombers_2st_level = "<achievement_killer_bombers_2st_level_id>";



	public const string leaderboard = "<leaderboard_id>";



	public const string achievement_killer_btr_1st_level = "<achievement_killer_btr_1st_level_id>";



	public const string achievement_killer_cruisers_1st_level = "<achievement_killer_cruisers_1st_level_id>";



	public const string achievement_5_hits_in_a_row = "<achievement_5_hits_in_a_row_id>";



	public const string achievement_killer_support_ships_1st_level = "<achievement_killer_support_ships_1st_level_id>";



	public const string achievement_total_expense_of_killing_the_5st_level = "<achievement_total_expense_of_killing_the_5st_level_id>";



	public const string achievement_killer_storm_troopers_of_the_3st_level = "<achievement_killer_storm_troopers_of_the_3st_level_id>";



	public const string achievement_50_kills_in_a_row = "<achievement_50_kills_in_a_row_id>";
}
