/*
 * Loads the build table from a CSV into a static dictionary keyed by id on first use, and hands
 * out either the shared cached row or a fresh copy. getBuildInfoByIdCopy always goes through
 * getBuildInfoByIdSelf, so the first lookup of either kind triggers the parse. When a Fight is
 * supplied, the copy is adjusted for that fight. Most ids add a flat bonus from one of three
 * arrExolveCs slots when roleCs.iId equals a given value, then scale hp by a percentage read from
 * arrBuffKey. Some also change costs, speed or add1 when a slot is awake. The copy finally records
 * level values from arrNowBuild and arrBuffKeyLv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace AlvaTix{
	/// <summary>
	/// One row of the build table; the same type serves as the shared cached row and as an adjusted
	/// per-fight copy.
	/// </summary>
	public class BuildInfo
	{
		/// <summary>
		/// Dictionary key, parsed from column 0.
		/// </summary>
		public int iId;
		public string name;
		public int speed;
		public int stoneCost;
		public int woodCost;
		public int meatCost;
		public int weaponId;
		public int hp;
		/// <summary>
		/// Neither method here assigns this field, and the copy method does not carry it over.
		/// </summary>
		public int iBaseHp;
		public string path;
		public int skill;
		public int add1;
		public int add2;

		public int hpPosFix;
		public int buildnum;
		public int type;
		public int costAdd;
		public string effectDes;
		public string sound1;
		public string sound2;
		public int high;

		public int run_anim;
		public int mount_attack;

		/// <summary>
		/// Left at 0 on cached rows; copies start at 100, and only id 5 changes it.
		/// </summary>
		public int iHuiXueXishu;

		/// <summary>
		/// Filled only in copies made with a fight, from the exolve slot whose arrNowBuild entry
		/// equals this id.
		/// </summary>
		public int iBuildNowLv;

		/// <summary>
		/// Filled only in copies made with a fight, from arrBuffKeyLv.
		/// </summary>
		public int iOtherSkillLv;

		/// <summary>
		/// Null until the first lookup, then holds one shared instance per id.
		/// </summary>
		public static Dictionary<int, BuildInfo> arrBuildInfo;
		/// <summary>
		/// Returns the cached instance itself, not a copy, so a field written by one caller is seen
		/// by every later caller; ids absent from the table give null.
		/// </summary>
		public static BuildInfo getBuildInfoByIdSelf(int iBuildId)
		{
			// Parsing happens only on the first call; afterwards the non-null dictionary is reused
			// as it is.
			if (arrBuildInfo == null)
			{
				arrBuildInfo = new Dictionary<int,BuildInfo>();
				string csvInfo = GameUtils.LoadCsv("build");
				// Rows are split only on '\n' and columns only on ',', so no cell may contain a
				// comma.
				string[] arrString = csvInfo.Split('\n');
				// Index 0 is skipped as the header row, and the last split element is never
				// parsed: with a trailing newline that element is the text after it, otherwise it
				// is the final data row.
				for (int i = 1; i < arrString.Length - 1; i++)
				{
					string[] arrA = arrString[i].Split(',');
					BuildInfo buildInfo = new BuildInfo();
					// int.Parse throws on any non-numeric cell in a numeric column, and the
					// exception ends the load.
					buildInfo.iId = int.Parse(arrA[0]);
					buildInfo.name = arrA[1];
					buildInfo.speed = int.Parse(arrA[2]);
					buildInfo.stoneCost = int.Parse(arrA[3]);
					buildInfo.woodCost = int.Parse(arrA[4]);
					buildInfo.meatCost = int.Parse(arrA[5]);
					buildInfo.weaponId = int.Parse(arrA[6]);
					buildInfo.hp = int.Parse(arrA[7]);
					buildInfo.path = arrA[8];
					buildInfo.skill = int.Parse(arrA[9]);
					buildInfo.add1 = int.Parse(arrA[10]);
					buildInfo.add2 = int.Parse(arrA[11]);
					buildInfo.hpPosFix = int.Parse(arrA[12]);
					buildInfo.buildnum = int.Parse(arrA[13]);
					buildInfo.type = int.Parse(arrA[14]);
					buildInfo.costAdd = int.Parse(arrA[15]);
					buildInfo.sound1 = arrA[16];
					buildInfo.sound2 = arrA[17];
					buildInfo.high = int.Parse(arrA[18]);
					buildInfo.run_anim = int.Parse(arrA[19]);
					buildInfo.mount_attack = int.Parse(arrA[20]);
					// Column 21 is not read and effectDes comes from column 22, so every row needs
					// at least 23 columns or the index throws.
					buildInfo.effectDes=arrA[22];
					// Add throws on a repeated id, so each id may appear only once in the file.
					arrBuildInfo.Add(buildInfo.iId, buildInfo);
				}
			}
			if (arrBuildInfo.ContainsKey(iBuildId))
			{
				return arrBuildInfo[iBuildId];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Builds a new BuildInfo from the cached row so per-fight changes never touch the shared
		/// cache. iBuildId must exist in the table: an unknown id makes original null and the first
		/// field read throws. With fight null the result is a plain copy with iHuiXueXishu 100 and
		/// both level fields 0.
		/// </summary>
		public static BuildInfo getBuildInfoByIdCopy(int iBuildId,Fight fight=null)
		{
			BuildInfo original = getBuildInfoByIdSelf(iBuildId);
			BuildInfo buildInfoCopy = new BuildInfo();

			buildInfoCopy.iId = original.iId;
			buildInfoCopy.name = original.name;
			buildInfoCopy.speed = original.speed;
			buildInfoCopy.stoneCost = original.stoneCost;
			buildInfoCopy.woodCost = original.woodCost;
			buildInfoCopy.meatCost = original.meatCost;
			buildInfoCopy.weaponId = original.weaponId;
			buildInfoCopy.hp = original.hp;
			buildInfoCopy.path = original.path;
			buildInfoCopy.skill = original.skill;
			buildInfoCopy.add1 = original.add1;
			buildInfoCopy.add2 = original.add2;
			buildInfoCopy.hpPosFix = original.hpPosFix;
			buildInfoCopy.buildnum = original.buildnum;
			buildInfoCopy.type = original.type;
            buildInfoCopy.costAdd = original.costAdd;
			buildInfoCopy.sound1 = original.sound1;
			buildInfoCopy.sound2 = original.sound2;
			buildInfoCopy.high = original.high;
			buildInfoCopy.run_anim = original.run_anim;
			buildInfoCopy.mount_attack = original.mount_attack;
			buildInfoCopy.effectDes = original.effectDes;
			buildInfoCopy.iHuiXueXishu = 100;

			// Each id gets at most one of the branches below. Branches read arrExolveCs slots 0 to
			// 2 and index valueList1 or valueList2 by that slot's iLv, so those lists must reach
			// the current level. The usual shape is flat bonus first, then percentage: hp 1000,
			// flat 200 and an arrBuffKey value of 20 give (1000+200)*1.2 = 1440.
			if (fight != null)
			{
				if (buildInfoCopy.iId == 4)
				{
					if (fight.roleCs.iId == 2)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
					}
					// Id 4 sums two buff keys into one factor: with hp 1000 and values 10 and 20
					// the factor is 1.3, giving 1300.
					int iHp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[108] / 100.0f + fight.arrBuffKey[109] / 100.0f));
					// This awake bonus is 30% of hp before the percentage step, which is why hp is
					// only overwritten afterwards: continuing the example, 300 is added for 1600
					// rather than 30% of 1300.
					if (fight.roleCs.iId == 1 && fight.arrExolveCs[0].bAwake)
					{
						iHp += GameItemCs.castFloatToInt(buildInfoCopy.hp * 0.3f);
					}
					buildInfoCopy.hp = iHp;
				}
				//卫兵
				else if (buildInfoCopy.iId == 52)
				{
					if (fight.roleCs.iId == 1)
					{

						// Awake slot 2 cuts each cost to 70%, so a wood cost of 100 becomes 70.
						if (fight.arrExolveCs[2].bAwake)
						{
							buildInfoCopy.woodCost = GameItemCs.castFloatToInt(buildInfoCopy.woodCost * 0.7f);
							buildInfoCopy.meatCost = GameItemCs.castFloatToInt(buildInfoCopy.meatCost * 0.7f);
							buildInfoCopy.stoneCost = GameItemCs.castFloatToInt(buildInfoCopy.stoneCost * 0.7f);
						}
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
					}
					// The percentage applies after the flat bonus, so the bonus is scaled too.
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[107] / 100.0f));

				}                           //卫兵
				else if (buildInfoCopy.iId == 53)
				{
					if (fight.roleCs.iId == 2)
					{
						if (fight.arrExolveCs[2].bAwake)
						{
							buildInfoCopy.woodCost = GameItemCs.castFloatToInt(buildInfoCopy.woodCost * 0.7f);
							buildInfoCopy.meatCost = GameItemCs.castFloatToInt(buildInfoCopy.meatCost * 0.7f);
							buildInfoCopy.stoneCost = GameItemCs.castFloatToInt(buildInfoCopy.stoneCost * 0.7f);
                            UnityEngine.Debug.LogError("進入了這裡xxxxxx");
                        }
                        buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[113] / 100.0f));
					// Id 53 uses the same arrBuffKey entry 113 for both hp and speed.
					buildInfoCopy.speed = GameItemCs.castFloatToInt(buildInfoCopy.speed * (1 + fight.arrBuffKey[113] / 100.0f));

				}
				else if (buildInfoCopy.iId == 5)
				{
					// Roles 2, 5 and 4 all get the same flat bonus from slot 1.
					if (fight.roleCs.iId == 2)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					if (fight.roleCs.iId == 5)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					if (fight.roleCs.iId == 4)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[114] / 100.0f));
					// The raw buff value is added as points on top of 100 rather than multiplied:
					// a value of 15 gives 115.
					buildInfoCopy.iHuiXueXishu = buildInfoCopy.iHuiXueXishu + fight.arrBuffKey[114];
				}
				else if (buildInfoCopy.iId == 7)
				{
					if (fight.roleCs.iId == 3)
					{
						if (fight.arrExolveCs[0].bAwake)
						{
							// Id 7's hp is changed only by this 1.2 awake factor; the percentage
							// below applies to add1, not hp.
							buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1.2f));
						}
						buildInfoCopy.add1 += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}
					buildInfoCopy.add1 = GameItemCs.castFloatToInt(buildInfoCopy.add1 * (1 + fight.arrBuffKey[117] / 100.0f));
				}
				//护国神兽
				else if (buildInfoCopy.iId == 50)
				{
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[118] / 100.0f));
				}
				else if (buildInfoCopy.iId == 15)
				{
					if (fight.roleCs.iId == 3)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
						// Here awakening raises all three costs by half when at least one pet
						// exists, so a stone cost of 200 becomes 300.
						if (fight.arrExolveCs[1].bAwake && (fight.pets.Count >= 1))
						{
							buildInfoCopy.woodCost = GameItemCs.castFloatToInt(buildInfoCopy.woodCost * 1.5f);
							buildInfoCopy.stoneCost = GameItemCs.castFloatToInt(buildInfoCopy.stoneCost * 1.5f);
							buildInfoCopy.meatCost = GameItemCs.castFloatToInt(buildInfoCopy.meatCost * 1.5f);
						}
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[119] / 100.0f));
				}
				else if (buildInfoCopy.iId == 9)
				{
					if (fight.roleCs.iId == 5)
					{
						if (fight.arrExolveCs[2].bAwake)
						{
							buildInfoCopy.woodCost = GameItemCs.castFloatToInt(buildInfoCopy.woodCost * 0.8f);
							buildInfoCopy.meatCost = GameItemCs.castFloatToInt(buildInfoCopy.meatCost * 0.8f);
							buildInfoCopy.stoneCost = GameItemCs.castFloatToInt(buildInfoCopy.stoneCost * 0.8f);
						}
						// Id 9 takes its flat hp from valueList2 rather than valueList1.
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[123] / 100.0f));
				}
				else if (buildInfoCopy.iId == 8)
				{
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[122] / 100.0f));
				}

				else if (buildInfoCopy.iId == 16)
				{
					// As with id 4, the 20% awake bonus for role 4 is taken from hp before
					// scaling: hp 1000 with buff 10 gives 1100, plus 200 makes 1300.
					int iHp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[126] / 100.0f));
					if (fight.roleCs.iId == 4 && fight.arrExolveCs[0].bAwake)
					{
						iHp += GameItemCs.castFloatToInt(buildInfoCopy.hp * 0.2f);
					}
					buildInfoCopy.hp = iHp;
				}
				else if (buildInfoCopy.iId == 54)
				{
					if (fight.roleCs.iId == 4)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[127] / 100.0f));
				}
				else if (buildInfoCopy.iId == 20)
				{
					if (fight.roleCs.iId == 7)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
						// add1 gets a flat bonus here but no percentage; only hp is scaled by key
						// 130.
						buildInfoCopy.add1 += fight.arrExolveCs[0].valueList2[fight.arrExolveCs[0].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[130] / 100.0f));
				}
				else if (buildInfoCopy.iId == 12)
				{
					if (fight.roleCs.iId == 6)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[136] / 100.0f));
				}
				else if (buildInfoCopy.iId == 13)
				{
					if (fight.roleCs.iId == 6)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[137] / 100.0f));
				}
				else if (buildInfoCopy.iId == 60)
				{
					if (fight.roleCs.iId == 9)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[138] / 100.0f));
				}
				else if (buildInfoCopy.iId == 61)
				{
					if (fight.roleCs.iId == 9)
					{
						if (fight.arrExolveCs[2].bAwake)
						{
							// The speed boost depends on slot 2 being awake, while the flat hp
							// comes from slot 0.
							buildInfoCopy.speed = GameItemCs.castFloatToInt(buildInfoCopy.speed * 1.2f);
						}
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[139] / 100.0f));
				}
				else if (buildInfoCopy.iId == 62)
				{
					if (fight.roleCs.iId == 9)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[140] / 100.0f));
				}
				else if (buildInfoCopy.iId == 57)
				{
					if (fight.roleCs.iId == 8)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
						if (fight.arrExolveCs[2].bAwake)
						{
							buildInfoCopy.woodCost = GameItemCs.castFloatToInt(buildInfoCopy.woodCost * 0.7f);
							buildInfoCopy.meatCost = GameItemCs.castFloatToInt(buildInfoCopy.meatCost * 0.7f);
							buildInfoCopy.stoneCost = GameItemCs.castFloatToInt(buildInfoCopy.stoneCost * 0.7f);
						}
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[141] / 100.0f));
				}
				else if (buildInfoCopy.iId == 58)
				{
					if (fight.roleCs.iId == 8)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}
					// Id 58's awake bonus is 30% of hp after the flat bonus but before scaling.
					int iHp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[142] / 100.0f));
					if (fight.roleCs.iId == 8 && fight.arrExolveCs[0].bAwake)
						iHp += GameItemCs.castFloatToInt(buildInfoCopy.hp * 0.3f);
					buildInfoCopy.hp = iHp;
				}
				else if (buildInfoCopy.iId == 59)
				{
					if (fight.roleCs.iId == 8)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[143] / 100.0f));
				}
				else if (buildInfoCopy.iId == 64)
				{
					if (fight.roleCs.iId == 10)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[146] / 100.0f));
				}
				else if (buildInfoCopy.iId == 65)
				{
					if (fight.roleCs.iId == 10)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[147] / 100.0f));
				}
				else if (buildInfoCopy.iId == 63)
				{
					if (fight.roleCs.iId == 10)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[148] / 100.0f));
				}
				//骷髅射手
				else if (buildInfoCopy.iId == 66)
				{
					if (fight.roleCs.iId == 11)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[151] / 100.0f));
				}
				//骷髅卫兵
				else if (buildInfoCopy.iId == 67)
				{
					if (fight.roleCs.iId == 11)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[152] / 100.0f));
				}
				//纯阳钟
				else if (buildInfoCopy.iId == 68)
				{
					if (fight.roleCs.iId == 11)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[153] / 100.0f));
				}
				else if (buildInfoCopy.iId == 11)
				{
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[135] / 100.0f));
				}
				//战狼
				else if (buildInfoCopy.iId == 51)
				{
					if (fight.roleCs.iId == 1)
					{
						if (fight.arrExolveCs[1].bAwake)
						{
							// Id 51 only gains speed; its hp and costs stay as loaded.
							buildInfoCopy.speed = GameItemCs.castFloatToInt(buildInfoCopy.speed * 1.3f);

						}
					}

				}
				//绿坝钟楼
				else if (buildInfoCopy.iId == 56)
				{
					// No percentage step follows for id 56, unlike most ids.
					if (fight.roleCs.iId == 3)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
					}
				}
				else if (buildInfoCopy.iId == 69)
				{
					if (fight.roleCs.iId == 11)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList2[fight.arrExolveCs[2].iLv];
					}
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[155] / 100.0f));
				}

				//雪狼卫兵
				if (buildInfoCopy.iId == 70)
				{
					// From id 70 on the checks are separate if statements rather than part of the
					// chain, but each compares iId to a different value, so at most one branch in
					// the whole method still matches.
					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[156] / 100.0f));
				}

				//雪刃兵
				if (buildInfoCopy.iId == 71)
				{
					if (fight.roleCs.iId == 12)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}

					buildInfoCopy.hp = GameItemCs.castFloatToInt(buildInfoCopy.hp * (1 + fight.arrBuffKey[157] / 100.0f));
				}

				//熔岩废墟塔楼
				if (buildInfoCopy.iId == 74)
				{
					// Ids 74, 75 and 76 add flat hp from slots 0, 1 and 2 respectively for role 13
					// and have no percentage step.
					if (fight.roleCs.iId == 13)
					{
						buildInfoCopy.hp += fight.arrExolveCs[0].valueList1[fight.arrExolveCs[0].iLv];
					}
				}
				//紫岩熔炉
				if (buildInfoCopy.iId == 75)
				{
					if (fight.roleCs.iId == 13)
					{
						buildInfoCopy.hp += fight.arrExolveCs[1].valueList1[fight.arrExolveCs[1].iLv];
					}
				}
				//紫岩投石手
				if (buildInfoCopy.iId == 76)
				{
					if (fight.roleCs.iId == 13)
					{
						buildInfoCopy.hp += fight.arrExolveCs[2].valueList1[fight.arrExolveCs[2].iLv];
					}
				}





				// arrNowBuild is read at indexes 0 to 2, each paired with the same arrExolveCs
				// slot; a later matching slot overwrites an earlier one, and no match leaves 0.
				for (int i = 0; i < 3; i++)
				{
					if (iBuildId == fight.arrNowBuild[i])
					{
						buildInfoCopy.iBuildNowLv = fight.arrExolveCs[i].iLv;
					}
				}
				// arrBuffKeyLv is indexed by the build id, so it must cover every id copied with a
				// fight.
				buildInfoCopy.iOtherSkillLv = fight.arrBuffKeyLv[buildInfoCopy.iId];

			}
			return buildInfoCopy;
		}
	}
}
