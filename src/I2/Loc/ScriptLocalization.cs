/*
 * Exposes each translation key the game uses as a read-only static string property, so callers
 * write ScriptLocalization.btn_play instead of passing a key literal around. Every getter forwards
 * one fixed key string to LocalizationManager.GetTranslation and returns whatever that call
 * yields. The class holds no field, cache or other state of its own. The lookup runs again on
 * every read, so the class needs no setup and has no call order to respect. A caller that reads
 * the same text many times can keep it in a local, accepting that the local will not follow later
 * changes to what GetTranslation returns.
 */
namespace I2.Loc
{
	/// <summary>
	/// Static, with nothing but getters, so it cannot be instantiated and holds no per-instance
	/// data. The compiler checks the property name at every call site but never the string inside
	/// the getter. When adding a key, spell the literal exactly as the key GetTranslation should be
	/// asked for.
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// Up to upgrade_title_popupconditionunlockplane, properties are listed in ordinal order of
		/// their names, with uppercase letters sorting before lowercase ones. So name_CRAZY comes
		/// before name_enemies and shop_DialogNotEnoughGem comes before shop_btn_pack. Keeping that
		/// order when inserting a key lets a reader find an entry by position.
		/// </summary>
		public static string achievement_mission_1 { get{ return LocalizationManager.GetTranslation ("achievement_mission_1"); } }
		public static string achievement_mission_2 { get{ return LocalizationManager.GetTranslation ("achievement_mission_2"); } }
		public static string achievement_mission_3 { get{ return LocalizationManager.GetTranslation ("achievement_mission_3"); } }
		public static string achievement_mission_4 { get{ return LocalizationManager.GetTranslation ("achievement_mission_4"); } }
		public static string achievement_mission_5 { get{ return LocalizationManager.GetTranslation ("achievement_mission_5"); } }
		public static string achievement_mission_6 { get{ return LocalizationManager.GetTranslation ("achievement_mission_6"); } }
		/// <summary>
		/// For almost every entry the property name and the key literal are identical character for
		/// character. A caller who knows a property name therefore knows the key it reads. The
		/// three entries where the two differ carry their own notes below.
		/// </summary>
		public static string btn_claim_dailygift { get{ return LocalizationManager.GetTranslation ("btn_claim_dailygift"); } }
		public static string btn_close_dailygift { get{ return LocalizationManager.GetTranslation ("btn_close_dailygift"); } }
		public static string btn_community { get{ return LocalizationManager.GetTranslation ("btn_community"); } }
		public static string btn_continue { get{ return LocalizationManager.GetTranslation ("btn_continue"); } }
		public static string btn_dailygift { get{ return LocalizationManager.GetTranslation ("btn_dailygift"); } }
		public static string btn_intercept { get{ return LocalizationManager.GetTranslation ("btn_intercept"); } }
		public static string btn_mode_crazy { get{ return LocalizationManager.GetTranslation ("btn_mode_crazy"); } }
		public static string btn_mode_hard { get{ return LocalizationManager.GetTranslation ("btn_mode_hard"); } }
		public static string btn_mode_normal { get{ return LocalizationManager.GetTranslation ("btn_mode_normal"); } }
		public static string btn_offer_wall { get{ return LocalizationManager.GetTranslation ("btn_offer_wall"); } }
		public static string btn_online_reward { get{ return LocalizationManager.GetTranslation ("btn_online_reward"); } }
		public static string btn_play { get{ return LocalizationManager.GetTranslation ("btn_play"); } }
		public static string btn_playendless { get{ return LocalizationManager.GetTranslation ("btn_playendless"); } }
		public static string btn_ranking { get{ return LocalizationManager.GetTranslation ("btn_ranking"); } }
		public static string btn_skip { get{ return LocalizationManager.GetTranslation ("btn_skip"); } }
		public static string btn_starter_pack { get{ return LocalizationManager.GetTranslation ("btn_starter_pack"); } }
		public static string btn_try { get{ return LocalizationManager.GetTranslation ("btn_try"); } }
		/// <summary>
		/// buyplane_try_later and the entries around it each make one GetTranslation call per read;
		/// nothing here batches or reuses results between properties.
		/// </summary>
		public static string buyplane_try_later { get{ return LocalizationManager.GetTranslation ("buyplane_try_later"); } }
		public static string community_btn_done { get{ return LocalizationManager.GetTranslation ("community_btn_done"); } }
		public static string community_btn_invite { get{ return LocalizationManager.GetTranslation ("community_btn_invite"); } }
		public static string community_btn_join { get{ return LocalizationManager.GetTranslation ("community_btn_join"); } }
		/// <summary>
		/// The key contains spaces, which a C# identifier cannot, so the property name uses
		/// underscores in their place. community_reset_every_1_days reads the key "community_reset
		/// every 1 days". Renaming the property leaves the lookup untouched. Editing the literal to
		/// match the name would ask GetTranslation for a different key than before.
		/// </summary>
		public static string community_reset_every_1_days { get{ return LocalizationManager.GetTranslation ("community_reset every 1 days"); } }
		/// <summary>
		/// The comunity_ names are spelled with one m in both the property name and the key. They
		/// sort after the community_ group because m precedes u. The literal must keep that
		/// spelling to keep reading the same key.
		/// </summary>
		public static string comunity_btn_claim { get{ return LocalizationManager.GetTranslation ("comunity_btn_claim"); } }
		public static string comunity_btn_go { get{ return LocalizationManager.GetTranslation ("comunity_btn_go"); } }
		public static string comunity_btn_like { get{ return LocalizationManager.GetTranslation ("comunity_btn_like"); } }
		public static string comunity_btn_login { get{ return LocalizationManager.GetTranslation ("comunity_btn_login"); } }
		public static string comunity_btn_share { get{ return LocalizationManager.GetTranslation ("comunity_btn_share"); } }
		/// <summary>
		/// condition_unlock_infinity and condition_unlock_intercept are independent keys. Nothing
		/// in this class links them to btn_playendless or btn_intercept, so changing one text's key
		/// needs no change to the others.
		/// </summary>
		public static string condition_unlock_infinity { get{ return LocalizationManager.GetTranslation ("condition_unlock_infinity"); } }
		public static string condition_unlock_intercept { get{ return LocalizationManager.GetTranslation ("condition_unlock_intercept"); } }
		/// <summary>
		/// Seven day-numbered keys, day1 through day7, each behind its own getter. The class offers
		/// no indexed lookup. A caller holding the day as a number must pick the property itself,
		/// for example a switch where 3 selects day3_dailygift.
		/// </summary>
		public static string day1_dailygift { get{ return LocalizationManager.GetTranslation ("day1_dailygift"); } }
		public static string day2_dailygift { get{ return LocalizationManager.GetTranslation ("day2_dailygift"); } }
		public static string day3_dailygift { get{ return LocalizationManager.GetTranslation ("day3_dailygift"); } }
		public static string day4_dailygift { get{ return LocalizationManager.GetTranslation ("day4_dailygift"); } }
		public static string day5_dailygift { get{ return LocalizationManager.GetTranslation ("day5_dailygift"); } }
		public static string day6_dailygift { get{ return LocalizationManager.GetTranslation ("day6_dailygift"); } }
		public static string day7_dailygift { get{ return LocalizationManager.GetTranslation ("day7_dailygift"); } }
		/// <summary>
		/// des_10friend_community sorts ahead of des_1_community because, after the shared "des_1",
		/// the character 0 precedes the underscore in ordinal comparison.
		/// </summary>
		public static string des_10friend_community { get{ return LocalizationManager.GetTranslation ("des_10friend_community"); } }
		public static string des_1_community { get{ return LocalizationManager.GetTranslation ("des_1_community"); } }
		public static string des_2_community { get{ return LocalizationManager.GetTranslation ("des_2_community"); } }
		public static string des_followinstagram_community { get{ return LocalizationManager.GetTranslation ("des_followinstagram_community"); } }
		public static string des_followtwich_community { get{ return LocalizationManager.GetTranslation ("des_followtwich_community"); } }
		/// <summary>
		/// des_friend_1 through des_friend_3 are three separate keys. Reading one neither touches
		/// nor stores anything for the others.
		/// </summary>
		public static string des_friend_1_community { get{ return LocalizationManager.GetTranslation ("des_friend_1_community"); } }
		public static string des_friend_2_community { get{ return LocalizationManager.GetTranslation ("des_friend_2_community"); } }
		public static string des_friend_3_community { get{ return LocalizationManager.GetTranslation ("des_friend_3_community"); } }
		/// <summary>
		/// This is the second entry whose key differs from its property name.
		/// des_join_group_community reads "des_join group_community", with a space after join.
		/// Anyone calling GetTranslation directly for this text must pass the spaced form.
		/// </summary>
		public static string des_join_group_community { get{ return LocalizationManager.GetTranslation ("des_join group_community"); } }
		public static string des_likeus_community { get{ return LocalizationManager.GetTranslation ("des_likeus_community"); } }
		public static string des_sharefb_community { get{ return LocalizationManager.GetTranslation ("des_sharefb_community"); } }
		/// <summary>
		/// Same spacing rule as the two entries above. The key keeps the space between total and
		/// friend, while the property name has an underscore there.
		/// </summary>
		public static string des_total_friend_community { get{ return LocalizationManager.GetTranslation ("des_total friend_community"); } }
		public static string des_you_have_received_community { get{ return LocalizationManager.GetTranslation ("des_you_have_received_community"); } }
		/// <summary>
		/// In the endendles, endfightboss and endgame groups the key literal is the property name
		/// verbatim. A text search for either finds both the getter and any place that passes the
		/// literal directly.
		/// </summary>
		public static string endendles_enemyDestroy { get{ return LocalizationManager.GetTranslation ("endendles_enemyDestroy"); } }
		public static string endendles_name_mission { get{ return LocalizationManager.GetTranslation ("endendles_name_mission"); } }
		public static string endfightboss_enemyDameAchieved { get{ return LocalizationManager.GetTranslation ("endfightboss_enemyDameAchieved"); } }
		public static string endfightboss_gemsEarned { get{ return LocalizationManager.GetTranslation ("endfightboss_gemsEarned"); } }
		public static string endfightboss_starsEarned { get{ return LocalizationManager.GetTranslation ("endfightboss_starsEarned"); } }
		public static string endgame_highscore { get{ return LocalizationManager.GetTranslation ("endgame_highscore"); } }
		public static string endgame_score { get{ return LocalizationManager.GetTranslation ("endgame_score"); } }
		public static string endgame_starcolect { get{ return LocalizationManager.GetTranslation ("endgame_starcolect"); } }
		/// <summary>
		/// enoughmedal_open_crazy and enoughmedal_open_hard resemble the notenoughmedal entries
		/// further down by name only. Each reads its own key, and the class enforces no relation
		/// between them.
		/// </summary>
		public static string enoughmedal_open_crazy { get{ return LocalizationManager.GetTranslation ("enoughmedal_open_crazy"); } }
		public static string enoughmedal_open_hard { get{ return LocalizationManager.GetTranslation ("enoughmedal_open_hard"); } }
		public static string facebook_total_friend_logout { get{ return LocalizationManager.GetTranslation ("facebook_total_friend_logout"); } }
		/// <summary>
		/// fighboss_btn_ok sits before the fightboss_ entries because, after the shared "figh", b
		/// sorts before t. Its literal carries the same letters as its name.
		/// </summary>
		public static string fighboss_btn_ok { get{ return LocalizationManager.GetTranslation ("fighboss_btn_ok"); } }
		public static string fightboss_btn_fight { get{ return LocalizationManager.GetTranslation ("fightboss_btn_fight"); } }
		public static string fightboss_btn_free { get{ return LocalizationManager.GetTranslation ("fightboss_btn_free"); } }
		public static string fightboss_numberplay { get{ return LocalizationManager.GetTranslation ("fightboss_numberplay"); } }
		public static string fightboss_sub { get{ return LocalizationManager.GetTranslation ("fightboss_sub"); } }
		public static string fightboss_subwarning { get{ return LocalizationManager.GetTranslation ("fightboss_subwarning"); } }
		public static string fightboss_title { get{ return LocalizationManager.GetTranslation ("fightboss_title"); } }
		public static string fightboss_warning_not_internet { get{ return LocalizationManager.GetTranslation ("fightboss_warning_not_internet"); } }
		/// <summary>
		/// ingame_introdemo_1 and ingame_introdeomo_2 are spelled differently from each other, and
		/// each literal matches its own property name exactly. Changing either spelling on one side
		/// only would point that getter at another key.
		/// </summary>
		public static string ingame_introdemo_1 { get{ return LocalizationManager.GetTranslation ("ingame_introdemo_1"); } }
		public static string ingame_introdeomo_2 { get{ return LocalizationManager.GetTranslation ("ingame_introdeomo_2"); } }
		public static string ingame_name_80hpremail { get{ return LocalizationManager.GetTranslation ("ingame_name_80hpremail"); } }
		public static string ingame_name_destroy95enemy { get{ return LocalizationManager.GetTranslation ("ingame_name_destroy95enemy"); } }
		public static string ingame_name_missioncomplete { get{ return LocalizationManager.GetTranslation ("ingame_name_missioncomplete"); } }
		public static string ingame_refill { get{ return LocalizationManager.GetTranslation ("ingame_refill"); } }
		/// <summary>
		/// These two keys mix capital letters into the middle of the name. The literal is passed
		/// exactly as written, so its letter case is part of the key requested.
		/// </summary>
		public static string ingame_textChuyenCanh { get{ return LocalizationManager.GetTranslation ("ingame_textChuyenCanh"); } }
		public static string ingame_textXacNhanChuyenCanh { get{ return LocalizationManager.GetTranslation ("ingame_textXacNhanChuyenCanh"); } }
		public static string ingame_title_pause { get{ return LocalizationManager.GetTranslation ("ingame_title_pause"); } }
		/// <summary>
		/// luckybox_10_open leads the nine luckybox entries because a digit sorts before any
		/// letter. The rest follow btn, then sub, then title, by the same ordinal rule.
		/// </summary>
		public static string luckybox_10_open { get{ return LocalizationManager.GetTranslation ("luckybox_10_open"); } }
		public static string luckybox_btn_open { get{ return LocalizationManager.GetTranslation ("luckybox_btn_open"); } }
		public static string luckybox_btn_watch { get{ return LocalizationManager.GetTranslation ("luckybox_btn_watch"); } }
		public static string luckybox_sub_epicbox { get{ return LocalizationManager.GetTranslation ("luckybox_sub_epicbox"); } }
		public static string luckybox_sub_notmoney { get{ return LocalizationManager.GetTranslation ("luckybox_sub_notmoney"); } }
		public static string luckybox_sub_open { get{ return LocalizationManager.GetTranslation ("luckybox_sub_open"); } }
		public static string luckybox_title { get{ return LocalizationManager.GetTranslation ("luckybox_title"); } }
		public static string luckybox_title_epicbox { get{ return LocalizationManager.GetTranslation ("luckybox_title_epicbox"); } }
		public static string luckybox_title_normalbox { get{ return LocalizationManager.GetTranslation ("luckybox_title_normalbox"); } }
		/// <summary>
		/// Each of the six luckywheel getters runs its lookup when it is read, not when the class
		/// is first used, since there is no static field or constructor to fill in advance.
		/// </summary>
		public static string luckywheel_btn_cancel { get{ return LocalizationManager.GetTranslation ("luckywheel_btn_cancel"); } }
		public static string luckywheel_btn_goshop { get{ return LocalizationManager.GetTranslation ("luckywheel_btn_goshop"); } }
		public static string luckywheel_notenough_sticket { get{ return LocalizationManager.GetTranslation ("luckywheel_notenough_sticket"); } }
		public static string luckywheel_sub_notmoney { get{ return LocalizationManager.GetTranslation ("luckywheel_sub_notmoney"); } }
		public static string luckywheel_title { get{ return LocalizationManager.GetTranslation ("luckywheel_title"); } }
		public static string luckywheel_title_notenough_money { get{ return LocalizationManager.GetTranslation ("luckywheel_title_notenough_money"); } }
		/// <summary>
		/// name_CRAZY, name_HARD and name_NORMAL come before the lowercase name_ keys because
		/// uppercase letters sort first in ordinal order. The key literal keeps the capitals.
		/// </summary>
		public static string name_CRAZY { get{ return LocalizationManager.GetTranslation ("name_CRAZY"); } }
		public static string name_HARD { get{ return LocalizationManager.GetTranslation ("name_HARD"); } }
		public static string name_NORMAL { get{ return LocalizationManager.GetTranslation ("name_NORMAL"); } }
		public static string name_enemies { get{ return LocalizationManager.GetTranslation ("name_enemies"); } }
		public static string name_kill { get{ return LocalizationManager.GetTranslation ("name_kill"); } }
		public static string name_language { get{ return LocalizationManager.GetTranslation ("name_language"); } }
		public static string name_level { get{ return LocalizationManager.GetTranslation ("name_level"); } }
		public static string name_missioncomplete { get{ return LocalizationManager.GetTranslation ("name_missioncomplete"); } }
		/// <summary>
		/// notenounghmedal_unlockhard follows the two notenoughmedal entries because, after the
		/// shared "notenou", g sorts before n. Its literal holds the same letters as its name.
		/// </summary>
		public static string notenoughmedal_please_collect { get{ return LocalizationManager.GetTranslation ("notenoughmedal_please_collect"); } }
		public static string notenoughmedal_unlockcrazy { get{ return LocalizationManager.GetTranslation ("notenoughmedal_unlockcrazy"); } }
		public static string notenounghmedal_unlockhard { get{ return LocalizationManager.GetTranslation ("notenounghmedal_unlockhard"); } }
		public static string onlinereward_title { get{ return LocalizationManager.GetTranslation ("onlinereward_title"); } }
		public static string playerinfo_des_ownplane { get{ return LocalizationManager.GetTranslation ("playerinfo_des_ownplane"); } }
		public static string playerinfo_des_title { get{ return LocalizationManager.GetTranslation ("playerinfo_des_title"); } }
		public static string playerinfo_des_upgrade { get{ return LocalizationManager.GetTranslation ("playerinfo_des_upgrade"); } }
		/// <summary>
		/// Eight quest_desname keys numbered 1 to 8 share their numbers with the eight quest_name
		/// keys below. Showing quest 3 with both texts means reading quest_name_3 and
		/// quest_desname_3 separately, two GetTranslation calls.
		/// </summary>
		public static string quest_desname_1 { get{ return LocalizationManager.GetTranslation ("quest_desname_1"); } }
		public static string quest_desname_2 { get{ return LocalizationManager.GetTranslation ("quest_desname_2"); } }
		public static string quest_desname_3 { get{ return LocalizationManager.GetTranslation ("quest_desname_3"); } }
		public static string quest_desname_4 { get{ return LocalizationManager.GetTranslation ("quest_desname_4"); } }
		public static string quest_desname_5 { get{ return LocalizationManager.GetTranslation ("quest_desname_5"); } }
		public static string quest_desname_6 { get{ return LocalizationManager.GetTranslation ("quest_desname_6"); } }
		public static string quest_desname_7 { get{ return LocalizationManager.GetTranslation ("quest_desname_7"); } }
		public static string quest_desname_8 { get{ return LocalizationManager.GetTranslation ("quest_desname_8"); } }
		public static string quest_name_1 { get{ return LocalizationManager.GetTranslation ("quest_name_1"); } }
		public static string quest_name_2 { get{ return LocalizationManager.GetTranslation ("quest_name_2"); } }
		public static string quest_name_3 { get{ return LocalizationManager.GetTranslation ("quest_name_3"); } }
		public static string quest_name_4 { get{ return LocalizationManager.GetTranslation ("quest_name_4"); } }
		public static string quest_name_5 { get{ return LocalizationManager.GetTranslation ("quest_name_5"); } }
		public static string quest_name_6 { get{ return LocalizationManager.GetTranslation ("quest_name_6"); } }
		public static string quest_name_7 { get{ return LocalizationManager.GetTranslation ("quest_name_7"); } }
		public static string quest_name_8 { get{ return LocalizationManager.GetTranslation ("quest_name_8"); } }
		/// <summary>
		/// quest_reset_in follows quest_name_8 because r sorts after n.
		/// </summary>
		public static string quest_reset_in { get{ return LocalizationManager.GetTranslation ("quest_reset_in"); } }
		/// <summary>
		/// quit_btn_no, quit_btn_yes and quit_title are three separate lookups. Anything built from
		/// all three makes three GetTranslation calls.
		/// </summary>
		public static string quit_btn_no { get{ return LocalizationManager.GetTranslation ("quit_btn_no"); } }
		public static string quit_btn_yes { get{ return LocalizationManager.GetTranslation ("quit_btn_yes"); } }
		public static string quit_title { get{ return LocalizationManager.GetTranslation ("quit_title"); } }
		public static string rategame_sub { get{ return LocalizationManager.GetTranslation ("rategame_sub"); } }
		public static string rategame_title { get{ return LocalizationManager.GetTranslation ("rategame_title"); } }
		public static string rategame_title_rateus { get{ return LocalizationManager.GetTranslation ("rategame_title_rateus"); } }
		/// <summary>
		/// The register_ entries follow the same one-line pattern; each read passes its literal
		/// unchanged and returns the result without checking it.
		/// </summary>
		public static string register_btn_go { get{ return LocalizationManager.GetTranslation ("register_btn_go"); } }
		public static string register_btn_loginfb { get{ return LocalizationManager.GetTranslation ("register_btn_loginfb"); } }
		public static string register_des_no_register { get{ return LocalizationManager.GetTranslation ("register_des_no_register"); } }
		public static string register_des_or { get{ return LocalizationManager.GetTranslation ("register_des_or"); } }
		public static string register_title { get{ return LocalizationManager.GetTranslation ("register_title"); } }
		/// <summary>
		/// setting_sensivity keeps that spelling in both the name and the literal, so callers and
		/// the key agree on it.
		/// </summary>
		public static string setting_directive { get{ return LocalizationManager.GetTranslation ("setting_directive"); } }
		public static string setting_relative { get{ return LocalizationManager.GetTranslation ("setting_relative"); } }
		public static string setting_sensivity { get{ return LocalizationManager.GetTranslation ("setting_sensivity"); } }
		/// <summary>
		/// The four shop_ entries fall in the order shop_DialogNotEnoughGem,
		/// shop_DialogNotificationPaySuccess, shop_btn_pack, shop_dialognotificationDoiTienSuccess,
		/// because uppercase D, lowercase b and lowercase d sort in that order. The shoppack_ group
		/// comes after them because an underscore sorts before p.
		/// </summary>
		public static string shop_DialogNotEnoughGem { get{ return LocalizationManager.GetTranslation ("shop_DialogNotEnoughGem"); } }
		public static string shop_DialogNotificationPaySuccess { get{ return LocalizationManager.GetTranslation ("shop_DialogNotificationPaySuccess"); } }
		public static string shop_btn_pack { get{ return LocalizationManager.GetTranslation ("shop_btn_pack"); } }
		public static string shop_dialognotificationDoiTienSuccess { get{ return LocalizationManager.GetTranslation ("shop_dialognotificationDoiTienSuccess"); } }
		public static string shoppack_booter { get{ return LocalizationManager.GetTranslation ("shoppack_booter"); } }
		public static string shoppack_magnetic { get{ return LocalizationManager.GetTranslation ("shoppack_magnetic"); } }
		/// <summary>
		/// shoppack_sub_removeads pairs by name with shoppack_title_removeads, and
		/// shoppack_sub_watchvideo with shoppack_title_watchvideo. Each of the four is still its
		/// own key and its own call.
		/// </summary>
		public static string shoppack_sub_removeads { get{ return LocalizationManager.GetTranslation ("shoppack_sub_removeads"); } }
		public static string shoppack_sub_watchvideo { get{ return LocalizationManager.GetTranslation ("shoppack_sub_watchvideo"); } }
		public static string shoppack_title_hugespin { get{ return LocalizationManager.GetTranslation ("shoppack_title_hugespin"); } }
		public static string shoppack_title_powerup { get{ return LocalizationManager.GetTranslation ("shoppack_title_powerup"); } }
		public static string shoppack_title_removeads { get{ return LocalizationManager.GetTranslation ("shoppack_title_removeads"); } }
		public static string shoppack_title_starterpack { get{ return LocalizationManager.GetTranslation ("shoppack_title_starterpack"); } }
		public static string shoppack_title_superpower { get{ return LocalizationManager.GetTranslation ("shoppack_title_superpower"); } }
		public static string shoppack_title_tickets { get{ return LocalizationManager.GetTranslation ("shoppack_title_tickets"); } }
		public static string shoppack_title_watchvideo { get{ return LocalizationManager.GetTranslation ("shoppack_title_watchvideo"); } }
		/// <summary>
		/// title_1_starerpack is spelled differently from title_2_starterpack through
		/// title_4_starterpack, and each literal follows its own name. Code that built these keys
		/// from a number would need one spelling for 1 and another for 2 to 4. Reading them through
		/// these properties avoids assembling key text by hand.
		/// </summary>
		public static string title_1_starerpack { get{ return LocalizationManager.GetTranslation ("title_1_starerpack"); } }
		public static string title_1_superpower { get{ return LocalizationManager.GetTranslation ("title_1_superpower"); } }
		public static string title_2_starterpack { get{ return LocalizationManager.GetTranslation ("title_2_starterpack"); } }
		public static string title_2_superpower { get{ return LocalizationManager.GetTranslation ("title_2_superpower"); } }
		public static string title_3_starterpack { get{ return LocalizationManager.GetTranslation ("title_3_starterpack"); } }
		public static string title_4_starterpack { get{ return LocalizationManager.GetTranslation ("title_4_starterpack"); } }
		/// <summary>
		/// The title_ entries return their text unchanged; any casing or formatting for display is
		/// left to the caller.
		/// </summary>
		public static string title_achievement { get{ return LocalizationManager.GetTranslation ("title_achievement"); } }
		public static string title_community { get{ return LocalizationManager.GetTranslation ("title_community"); } }
		public static string title_dailygift_menu { get{ return LocalizationManager.GetTranslation ("title_dailygift_menu"); } }
		public static string title_mission_menu { get{ return LocalizationManager.GetTranslation ("title_mission_menu"); } }
		/// <summary>
		/// title_raking_local sorts ahead of the title_ranking_ entries because k precedes n. Its
		/// literal matches the name, so it reads a key of that exact spelling.
		/// </summary>
		public static string title_raking_local { get{ return LocalizationManager.GetTranslation ("title_raking_local"); } }
		public static string title_ranking_country { get{ return LocalizationManager.GetTranslation ("title_ranking_country"); } }
		public static string title_ranking_endless { get{ return LocalizationManager.GetTranslation ("title_ranking_endless"); } }
		public static string title_ranking_facebook { get{ return LocalizationManager.GetTranslation ("title_ranking_facebook"); } }
		public static string title_ranking_world { get{ return LocalizationManager.GetTranslation ("title_ranking_world"); } }
		/// <summary>
		/// The upgrade_ block is the largest group here. Its sub-groups btn, des, deskindupgrade,
		/// name, sub and title follow ordinal order, so capitals such as N and P in
		/// upgrade_desNotGems and upgrade_desPowerUp_HP sort before the lowercase k of
		/// upgrade_deskindupgrade_DMG.
		/// </summary>
		public static string upgrade_btn_buy { get{ return LocalizationManager.GetTranslation ("upgrade_btn_buy"); } }
		public static string upgrade_btn_later { get{ return LocalizationManager.GetTranslation ("upgrade_btn_later"); } }
		public static string upgrade_btn_max { get{ return LocalizationManager.GetTranslation ("upgrade_btn_max"); } }
		public static string upgrade_desNotGems { get{ return LocalizationManager.GetTranslation ("upgrade_desNotGems"); } }
		public static string upgrade_desNotStar { get{ return LocalizationManager.GetTranslation ("upgrade_desNotStar"); } }
		public static string upgrade_desPowerUp_HP { get{ return LocalizationManager.GetTranslation ("upgrade_desPowerUp_HP"); } }
		public static string upgrade_desPowerUp_Magnetic { get{ return LocalizationManager.GetTranslation ("upgrade_desPowerUp_Magnetic"); } }
		public static string upgrade_desPowerUp_PowerUp { get{ return LocalizationManager.GetTranslation ("upgrade_desPowerUp_PowerUp"); } }
		public static string upgrade_desPowerUp_x2Stars { get{ return LocalizationManager.GetTranslation ("upgrade_desPowerUp_x2Stars"); } }
		/// <summary>
		/// Each of the five deskindupgrade keys (DMG, DRONE, FUEL, ITEM and SKILL) has an
		/// upgrade_title_ key further down with the same suffix. The class does not tie them
		/// together; each is read on its own.
		/// </summary>
		public static string upgrade_deskindupgrade_DMG { get{ return LocalizationManager.GetTranslation ("upgrade_deskindupgrade_DMG"); } }
		public static string upgrade_deskindupgrade_DRONE { get{ return LocalizationManager.GetTranslation ("upgrade_deskindupgrade_DRONE"); } }
		public static string upgrade_deskindupgrade_FUEL { get{ return LocalizationManager.GetTranslation ("upgrade_deskindupgrade_FUEL"); } }
		public static string upgrade_deskindupgrade_ITEM { get{ return LocalizationManager.GetTranslation ("upgrade_deskindupgrade_ITEM"); } }
		public static string upgrade_deskindupgrade_SKILL { get{ return LocalizationManager.GetTranslation ("upgrade_deskindupgrade_SKILL"); } }
		/// <summary>
		/// upgrade_namePowerUp_Powerup ends in a lowercase "up", while upgrade_desPowerUp_PowerUp
		/// ends in "PowerUp". Each literal copies its own name, so the two suffixes are not
		/// interchangeable when a key is given as a string.
		/// </summary>
		public static string upgrade_namePowerUp_HP { get{ return LocalizationManager.GetTranslation ("upgrade_namePowerUp_HP"); } }
		public static string upgrade_namePowerUp_Magnetic { get{ return LocalizationManager.GetTranslation ("upgrade_namePowerUp_Magnetic"); } }
		public static string upgrade_namePowerUp_Powerup { get{ return LocalizationManager.GetTranslation ("upgrade_namePowerUp_Powerup"); } }
		public static string upgrade_namePowerUp_x2Stars { get{ return LocalizationManager.GetTranslation ("upgrade_namePowerUp_x2Stars"); } }
		public static string upgrade_sub_PanelNotUnlockPlane { get{ return LocalizationManager.GetTranslation ("upgrade_sub_PanelNotUnlockPlane"); } }
		public static string upgrade_sub_maxupgrade { get{ return LocalizationManager.GetTranslation ("upgrade_sub_maxupgrade"); } }
		public static string upgrade_sub_popupconditionunlockplane { get{ return LocalizationManager.GetTranslation ("upgrade_sub_popupconditionunlockplane"); } }
		/// <summary>
		/// upgrade_title is followed by upgrade_titleNotGems and upgrade_titleNotStar before
		/// upgrade_title_DMG. The shorter name sorts first, and N sorts before the underscore.
		/// </summary>
		public static string upgrade_title { get{ return LocalizationManager.GetTranslation ("upgrade_title"); } }
		public static string upgrade_titleNotGems { get{ return LocalizationManager.GetTranslation ("upgrade_titleNotGems"); } }
		public static string upgrade_titleNotStar { get{ return LocalizationManager.GetTranslation ("upgrade_titleNotStar"); } }
		public static string upgrade_title_DMG { get{ return LocalizationManager.GetTranslation ("upgrade_title_DMG"); } }
		public static string upgrade_title_DRONE { get{ return LocalizationManager.GetTranslation ("upgrade_title_DRONE"); } }
		public static string upgrade_title_FUEL { get{ return LocalizationManager.GetTranslation ("upgrade_title_FUEL"); } }
		public static string upgrade_title_ITEM { get{ return LocalizationManager.GetTranslation ("upgrade_title_ITEM"); } }
		public static string upgrade_title_PanelNotUnlockPlane { get{ return LocalizationManager.GetTranslation ("upgrade_title_PanelNotUnlockPlane"); } }
		public static string upgrade_title_SKILL { get{ return LocalizationManager.GetTranslation ("upgrade_title_SKILL"); } }
		public static string upgrade_title_maxupgrade { get{ return LocalizationManager.GetTranslation ("upgrade_title_maxupgrade"); } }
		public static string upgrade_title_medal { get{ return LocalizationManager.GetTranslation ("upgrade_title_medal"); } }
		public static string upgrade_title_popupconditionunlockplane { get{ return LocalizationManager.GetTranslation ("upgrade_title_popupconditionunlockplane"); } }
		/// <summary>
		/// From here to the end, entries are not in the ordinal order used above, so find a key by
		/// searching rather than by position. The getter form is unchanged: each passes a literal
		/// equal to its own property name.
		/// </summary>
		public static string day_one_noti{ get{ return LocalizationManager.GetTranslation ("day_one_noti"); } }
		public static string day_seven_noti{ get{ return LocalizationManager.GetTranslation ("day_seven_noti"); } }
		public static string day_three_noti{ get{ return LocalizationManager.GetTranslation ("day_three_noti"); } }
		/// <summary>
		/// big_sale_repeat_noti and big_sale are separate keys even though one name begins with the
		/// other. Each getter passes its full literal.
		/// </summary>
		public static string big_sale_repeat_noti{ get{ return LocalizationManager.GetTranslation ("big_sale_repeat_noti"); } }
		public static string big_sale{ get{ return LocalizationManager.GetTranslation ("big_sale"); } }
		public static string special_offer{ get{ return LocalizationManager.GetTranslation ("special_offer"); } }
		/// <summary>
		/// event_time_over and event_time are likewise distinct. Nothing here trims, splits or
		/// combines a key before the call.
		/// </summary>
		public static string event_time_over{ get{ return LocalizationManager.GetTranslation ("event_time_over"); } }
		public static string views_left{ get{ return LocalizationManager.GetTranslation ("views_left"); } }
		public static string event_time{ get{ return LocalizationManager.GetTranslation ("event_time"); } }
		public static string upgrade_sub_PanelPopUpItem{ get{ return LocalizationManager.GetTranslation ("upgrade_sub_PanelPopUpItem"); } }
		/// <summary>
		/// The text GetTranslation returns for up_to_param is handed back as is. This getter fills
		/// in no value, so any substitution is the caller's job.
		/// </summary>
		public static string up_to_param{ get{ return LocalizationManager.GetTranslation ("up_to_param"); } }
		public static string watch_ads_left{ get{ return LocalizationManager.GetTranslation ("watch_ads_left"); } }
		public static string wing_man_life{ get{ return LocalizationManager.GetTranslation ("wing_man_life"); } }
		/// <summary>
		/// dog_tag_full has an underscore between dog and tag, while the four dogtag_charger keys
		/// below do not. Each literal keeps its own form.
		/// </summary>
		public static string dog_tag_full{ get{ return LocalizationManager.GetTranslation ("dog_tag_full"); } }
		public static string dogtag_charger_status{ get{ return LocalizationManager.GetTranslation ("dogtag_charger_status"); } }
		public static string dogtag_charger_description{ get{ return LocalizationManager.GetTranslation ("dogtag_charger_description"); } }
		public static string dogtag_charger_by_gem{ get{ return LocalizationManager.GetTranslation ("dogtag_charger_by_gem"); } }
		public static string dogtag_charger_buy_dogtag{ get{ return LocalizationManager.GetTranslation ("dogtag_charger_buy_dogtag"); } }
		/// <summary>
		/// supply_freegift_upto and gold_plus return raw translation text; any number shown with
		/// them must be added by the caller.
		/// </summary>
		public static string supply_freegift_upto{ get{ return LocalizationManager.GetTranslation ("supply_freegift_upto"); } }
		public static string gold_plus{ get{ return LocalizationManager.GetTranslation ("gold_plus"); } }
		public static string uiselectmap_bgwarning_text{ get{ return LocalizationManager.GetTranslation ("uiselectmap_bgwarning_text"); } }
		/// <summary>
		/// selected, locked and dead are single-word keys with no group prefix; each reads exactly
		/// that word as its key.
		/// </summary>
		public static string selected{ get{ return LocalizationManager.GetTranslation ("selected"); } }
		public static string locked{ get{ return LocalizationManager.GetTranslation ("locked"); } }
		public static string dead{ get{ return LocalizationManager.GetTranslation ("dead"); } }
		public static string off_text{ get{ return LocalizationManager.GetTranslation ("off_text"); } }
		public static string offer_text{ get{ return LocalizationManager.GetTranslation ("offer_text"); } }
		/// <summary>
		/// elite_aircraft and elite_wingman are two independent keys sharing only a prefix.
		/// </summary>
		public static string elite_aircraft{ get{ return LocalizationManager.GetTranslation ("elite_aircraft"); } }
		public static string elite_wingman{ get{ return LocalizationManager.GetTranslation ("elite_wingman"); } }
		public static string uiupgrade_max{ get{ return LocalizationManager.GetTranslation ("uiupgrade_max"); } }
		/// <summary>
		/// use and used are distinct keys; neither getter derives its text from the other.
		/// </summary>
		public static string use{ get{ return LocalizationManager.GetTranslation ("use"); } }
		public static string used{ get{ return LocalizationManager.GetTranslation ("used"); } }
		public static string current_have{ get{ return LocalizationManager.GetTranslation ("current_have"); } }
		public static string highest{ get{ return LocalizationManager.GetTranslation ("highest"); } }
		/// <summary>
		/// wave is the last entry. A new key added after it needs only another getter of the same
		/// form, because nothing else in the class lists or counts the keys.
		/// </summary>
		public static string wave{ get{ return LocalizationManager.GetTranslation ("wave"); } }
	}
}
