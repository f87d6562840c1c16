/*
 * Static loaders fill a GameSetting for one game mode and, where given, a level or a score. Each
 * writes the mode's common fields first and then any level-specific ones. Any field that a loader
 * or branch does not set keeps whatever value the GameSetting already held. In the campaign,
 * computer accuracy and special-ability probability rise and one-shot probability falls with each
 * level.
 */
using UnityEngine;

public class PresetSettings
{
	/// <summary>
	/// UsedCharacterStatistic clamps stored campaign levels to this value, which matches the
	/// highest case in loadCampaign, so a clamped level always hits a preset.
	/// </summary>
	public static int maxCampaignLevel = 5;
	/// <summary>
	/// Likewise, this matches case 10 in loadCampaignPlus.
	/// </summary>
	public static int maxCampaignPlusLevel = 10;

	public PresetSettings ()
	{
	}

	public static void loadCampaign (GameSetting settings, int level)
	{
		settings.setGamePlayMode (GamePlayMode.GAME_PLAY_MODE_CAMPAIGN);
		settings.setNumberOfPlayerOneMobMember (10);
		settings.setPlayerOneIsComputer (false);
		settings.setPlayerTwoIsComputer (true);
		// Two or more hits from one special ability start a BOMB replay; see
		// ExplosionEffect.OnEndAnimate.
		settings.setMaxComboHitReplay (2);

		// Levels 1 to 3 are noon and 4 to 5 night. Level 4 drops player two back to 7 members
		// while accuracy keeps climbing.
		switch (level) {
		case 1:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (7);
			settings.setComputerAccuracy (20);
			settings.setComputerUseSpecialAbilityProbability (10);
			settings.setOneShotProbability (90);
			settings.setMaxWindForce (WindForce.WIND_FORCE_SLOW);
			break;
		case 2:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (10);
			settings.setComputerAccuracy (30);
			settings.setComputerUseSpecialAbilityProbability (20);
			settings.setOneShotProbability (80);
			settings.setMaxWindForce (WindForce.WIND_FORCE_SLOW);
			break;
		case 3:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (13);
			settings.setComputerAccuracy (40);
			settings.setComputerUseSpecialAbilityProbability (30);
			settings.setOneShotProbability (70);
			settings.setMaxWindForce (WindForce.WIND_FORCE_NORMAL);
			break;
		case 4:
			settings.setGameTimeMode (GameTimeMode.NIGHT);
			settings.setNumberOfPlayerTwoMobMember (7);
			settings.setComputerAccuracy (50);
			settings.setComputerUseSpecialAbilityProbability (40);
			settings.setOneShotProbability (60);
			settings.setMaxWindForce (WindForce.WIND_FORCE_NORMAL);
			break;
		case 5:
			settings.setGameTimeMode (GameTimeMode.NIGHT);
			settings.setNumberOfPlayerTwoMobMember (10);
			settings.setComputerAccuracy (60);
			settings.setComputerUseSpecialAbilityProbability (50);
			settings.setOneShotProbability (50);
			settings.setMaxWindForce (WindForce.WIND_FORCE_FAST);
			break;
		// Any other level changes only the common fields set above.
		default:
			break;	
		}
	}

	public static void loadCampaignPlus (GameSetting settings, int level)
	{
		settings.setGamePlayMode (GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS);
		settings.setNumberOfPlayerOneMobMember (10);
		settings.setPlayerOneIsComputer (false);
		settings.setPlayerTwoIsComputer (true);
		// Unlike the campaign, wind is fixed at its fastest for every level.
		settings.setMaxWindForce (WindForce.WIND_FORCE_FAST);
		settings.setMaxComboHitReplay (2);

		// Levels 1 to 5 are noon and 6 to 10 night. Each half grows player two from 7 to 15
		// members and lowers one-shot probability from 40 to 0. Special-ability probability climbs
		// by 10 per level, from 10 to 100.
		switch (level) {
		case 1:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (7);
			settings.setComputerAccuracy (80);
			settings.setComputerUseSpecialAbilityProbability (10);	
			settings.setOneShotProbability (40);
			break;
		case 2:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (9);
			settings.setComputerAccuracy (85);
			settings.setComputerUseSpecialAbilityProbability (20);	
			settings.setOneShotProbability (30);
			break;
		case 3:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (11);
			settings.setComputerAccuracy (90);
			settings.setComputerUseSpecialAbilityProbability (30);	
			settings.setOneShotProbability (20);
			break;
		case 4:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (13);
			settings.setComputerAccuracy (95);
			settings.setComputerUseSpecialAbilityProbability (40);	
			settings.setOneShotProbability (10);
			break;
		case 5:
			settings.setGameTimeMode (GameTimeMode.NOON);
			settings.setNumberOfPlayerTwoMobMember (15);
			settings.setComputerAccuracy (100);
			settings.setComputerUseSpecialAbilityProbability (50);	
			settings.setOneShotProbability (0);
			break;
		case 6:
			settings.setGameTimeMode (GameTimeMode.NIGHT);
			settings.setNumberOfPlayerTwoMobMember (7);
			// Level 6 drops accuracy to 50 before it climbs back to 100 at level 10.
			settings.setComputerAccuracy (50);
			settings.setComputerUseSpecialAbilityProbability (60);	
			settings.setOneShotProbability (40);
			break;
		case 7:
			settings.setGameTimeMode (GameTimeMode.NIGHT);
			settings.setNumberOfPlayerTwoMobMember (9);
			settings.setComputerAccuracy (85);
			settings.setComputerUseSpecialAbilityProbability (70);	
			settings.setOneShotProbability (30);
			break;
		case 8:
			settings.setGameTimeMode (GameTimeMode.NIGHT);
			settings.setNumberOfPlayerTwoMobMember (11);
			settings.setComputerAccuracy (90);
			settings.setComputerUseSpecialAbilityProbability (80);	
			settings.setOneShotProbability (20);
			break;
		case 9:
			settings.setGameTimeMode (GameTimeMode.NIGHT);
			settings.setNumberOfPlayerTwoMobMember (13);
			settings.setComputerAccuracy (95);
			settings.setComputerUseSpecialAbilityProbability (90);	
			settings.setOneShotProbability (10);
			break;
		case 10:
			settings.setGameTimeMode (GameTimeMode.NIGHT);
			settings.setNumberOfPlayerTwoMobMember (15);
			settings.setComputerAccuracy (100);
			settings.setComputerUseSpecialAbilityProbability (100);	
			settings.setOneShotProbability (0);
			break;
		default:
			break;
		}
	}
		
	public static void loadSurvival (GameSetting settings, int score)
	{
		settings.setGamePlayMode (GamePlayMode.GAME_PLAY_MODE_SURVIVAL);
		settings.setGameTimeMode (GameTimeMode.NOON);
		settings.setNumberOfPlayerOneMobMember (15);
		settings.setNumberOfPlayerTwoMobMember (15);
		settings.setPlayerOneIsComputer (false);
		settings.setPlayerTwoIsComputer (true);
		// Starting a replay needs 99 hits from one special ability, against 2 in the campaign
		// presets.
		settings.setMaxComboHitReplay (99);

		// Bands are 20 points wide. A score of 20 or less, negatives included, gives probability
		// 10 and accuracy 50, and each higher band adds 10 and 5. For example, 75 falls in 61 to
		// 80 and gives 40 and 65. The last band gives 100 for both.
		if (score <= 20) {
			settings.setComputerUseSpecialAbilityProbability (10);
			settings.setComputerAccuracy (50);
		} else if (score > 20 && score <= 40) {
			settings.setComputerUseSpecialAbilityProbability (20);
			settings.setComputerAccuracy (55);
		} else if (score > 40 && score <= 60) {
			settings.setComputerUseSpecialAbilityProbability (30);
			settings.setComputerAccuracy (60);
		} else if (score > 60 && score <= 80) {
			settings.setComputerUseSpecialAbilityProbability (40);
			settings.setComputerAccuracy (65);
		} else if (score > 80 && score <= 100) {
			settings.setComputerUseSpecialAbilityProbability (50);
			settings.setComputerAccuracy (70);
		} else if (score > 100 && score <= 120) {
			settings.setComputerUseSpecialAbilityProbability (60);
			settings.setComputerAccuracy (75);
		} else if (score > 120 && score <= 140) {
			settings.setComputerUseSpecialAbilityProbability (70);
			settings.setComputerAccuracy (80);
		} else if (score > 140 && score <= 160) {
			settings.setComputerUseSpecialAbilityProbability (80);
			settings.setComputerAccuracy (85);
		} else if (score > 160 && score <= 180) {
			settings.setComputerUseSpecialAbilityProbability (90);
			settings.setComputerAccuracy (90);
		} else if (score > 180 && score <= 200) {
			settings.setComputerUseSpecialAbilityProbability (100);
			settings.setComputerAccuracy (100);
		}

	}
	
	/// <summary>
	/// Puts one player-one member against 15 with computer accuracy 0, and leaves special-ability,
	/// one-shot and wind settings as they were.
	/// </summary>
	public static void loadTimeAttack (GameSetting settings)
	{
		settings.setGamePlayMode (GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK);
		settings.setGameTimeMode (GameTimeMode.NOON);
		settings.setNumberOfPlayerOneMobMember (1);
		settings.setNumberOfPlayerTwoMobMember (15);
		settings.setPlayerOneIsComputer (false);
		settings.setPlayerTwoIsComputer (true);
		settings.setComputerAccuracy (0);
		settings.setMaxComboHitReplay (99);
	}

	/// <summary>
	/// Sets even 10-member sides and accuracy 65, but unlike the tutorial it leaves special-ability
	/// probability, one-shot probability and wind untouched.
	/// </summary>
	public static void loadVersusComputer (GameSetting settings)
	{
		settings.setGamePlayMode (GamePlayMode.GAME_PLAY_MODE_VERSUS);
		settings.setGameTimeMode (GameTimeMode.NOON);
		settings.setNumberOfPlayerOneMobMember (10);
		settings.setNumberOfPlayerTwoMobMember (10);
		settings.setPlayerOneIsComputer (false);
		settings.setPlayerTwoIsComputer (true);
		settings.setComputerAccuracy (65);
		settings.setMaxComboHitReplay (2);
	}

	/// <summary>
	/// Repeats campaign level 1's accuracy, special-ability and one-shot values, with 5 members a
	/// side and normal wind.
	/// </summary>
	public static void loadVersusTutorial (GameSetting settings)
	{
		settings.setGamePlayMode (GamePlayMode.GAME_PLAY_MODE_VERSUS);
		settings.setGameTimeMode (GameTimeMode.NOON);
		settings.setNumberOfPlayerOneMobMember (5);
		settings.setNumberOfPlayerTwoMobMember (5);
		settings.setPlayerOneIsComputer (false);
		settings.setPlayerTwoIsComputer (true);
		settings.setComputerAccuracy (20);
		settings.setComputerUseSpecialAbilityProbability (10);
		settings.setOneShotProbability (90);
		settings.setMaxWindForce (WindForce.WIND_FORCE_NORMAL);
		settings.setMaxComboHitReplay (2);
	}

}
