/*
 * Maps a level key to the data object built by one of six level-holder classes, MyLevelType000 to
 * MyLevelType005. One overload takes a name and knows six "RoadRage" entries, one per holder; the
 * other takes a level number from 1 to 78, with each holder supplying a block of thirteen
 * consecutive levels. Both overloads build every holder, pick one method through a switch and
 * return its result as a plain object, so callers must cast it to the type they expect.
 */
using UnityEngine;

namespace MyDataStorage
{
	// Loads the data of levels 1 - 78
	public class MyLevelData
	{
		private static System.Collections.Generic.Dictionary<string,int> levelIndexes;
		
		// Access Level numbers and json string names
		public object LoadLevelInfo(string roadRage)
		{
			// Create class instances to access the methods to get other 
			// levels
			MyLevelType000 levelType000 								= new MyLevelType000();
			// The holders are created on every call, but only the one chosen by the switch below
			// is called, so the rest are built and dropped.
			MyLevelType001 levelType001 								= new MyLevelType001();
			MyLevelType002 levelType002 								= new MyLevelType002();
			MyLevelType003 levelType003 								= new MyLevelType003();
			MyLevelType004 levelType004 								= new MyLevelType004();
			MyLevelType005 levelType005 								= new MyLevelType005();
			// Fallback result: an unknown name leaves this bare object in place, so a miss comes
			// back as a non-null object rather than null, and callers can only tell it apart by
			// checking the returned type.
			object levelData 											= new object ();
			
			
			// Switch to get Level Methods to return the level data
			switch(roadRage)
			{
			// Each name's number is the last level of its holder's block: RoadRage013 comes from
			// MyLevelType000, which also serves levels 1 to 13, and RoadRage078 from
			// MyLevelType005, which serves 66 to 78.
			case "RoadRage013":
				levelData											= levelType000.RoadRage013();
				break;
				
			case "RoadRage026":
				levelData											= levelType001.RoadRage026();
				break;
				
			case "RoadRage039":
				levelData											= levelType002.RoadRage039();
				break;
				
			case "RoadRage052":
				levelData											= levelType003.RoadRage052();
				break;
				
			case "RoadRage065":
				levelData											= levelType004.RoadRage065();
				break;
				
			case "RoadRage078":
				levelData											= levelType005.RoadRage078();
				break;
				
			// Any other string, including a different letter case such as "roadrage013", matches
			// nothing because the switch compares strings exactly.
			default:
				break;
			}
			
			// Returns whatever the holder method produced; its concrete type is not fixed by this
			// signature.
			return levelData;
		}


		/// <summary>
		/// The holder follows from the thirteen-level blocks as (level - 1) / 13 in integer
		/// division: level 40 gives 39 / 13 = 3, so MyLevelType003.LevelType040 is called.
		/// </summary>
		public object LoadLevelInfo(int level)
		{
			// Create class instances to access the methods to get other 
			// levels
			MyLevelType000 levelType000 								= new MyLevelType000();
			MyLevelType001 levelType001 								= new MyLevelType001();
			MyLevelType002 levelType002 								= new MyLevelType002();
			MyLevelType003 levelType003 								= new MyLevelType003();
			MyLevelType004 levelType004 								= new MyLevelType004();
			MyLevelType005 levelType005 								= new MyLevelType005();
			// Same fallback as the name overload: level 0, negative numbers and anything above 78
			// return this bare object instead of null.
			object levelData 											= new object ();
			
			
			// Switch to get Level Methods to return the level data
			switch(level)
			{
				// Levels 1 to 13 all come from MyLevelType000, each through the LevelType method
				// carrying its own three-digit number.
				case 1:
					levelData										= levelType000.LevelType001();
					break;

				case 2:
					levelData										= levelType000.LevelType002();
					break;

				case 3:
					levelData										= levelType000.LevelType003();
					break;

				case 4:
					levelData										= levelType000.LevelType004();
					break;

				case 5:
					levelData										= levelType000.LevelType005();
					break;

				case 6:
					levelData										= levelType000.LevelType006();
					break;

				case 7:
					levelData										= levelType000.LevelType007();
					break;

				case 8:
					levelData										= levelType000.LevelType008();
					break;

				case 9:
					levelData										= levelType000.LevelType009();
					break;

				case 10:
					levelData										= levelType000.LevelType010();
					break;

				case 11:
					levelData										= levelType000.LevelType011();
					break;

				case 12:
					levelData										= levelType000.LevelType012();
					break;

				case 13:
					levelData										= levelType000.LevelType013();
					break;

				// Block boundary: level 14 is the first served by MyLevelType001, which runs
				// through 26, the same holder that supplies RoadRage026.
				case 14:
					levelData										= levelType001.LevelType014();
					break;

				case 15:
					levelData										= levelType001.LevelType015();
					break;
					
				case 16:
					levelData										= levelType001.LevelType016();
					break;
					
				case 17:
					levelData										= levelType001.LevelType017();
					break;
				
				case 18:
					levelData										= levelType001.LevelType018();
					break;

				case 19:
					levelData										= levelType001.LevelType019();
					break;

				case 20:
					levelData										= levelType001.LevelType020();
					break;

				case 21:
					levelData										= levelType001.LevelType021();
					break;

				case 22:
					levelData										= levelType001.LevelType022();
					break;

				case 23:
					levelData										= levelType001.LevelType023();
					break;

				case 24:
					levelData										= levelType001.LevelType024();
					break;

				case 25:
					levelData										= levelType001.LevelType025();
					break;

				case 26:
					levelData										= levelType001.LevelType026();
					break;

				// Next boundary: levels 27 through 39 come from MyLevelType002.
				case 27:
					levelData										= levelType002.LevelType027();
					break;

				case 28:
					levelData										= levelType002.LevelType028();
					break;

				case 29:
					levelData										= levelType002.LevelType029();
					break;

				case 30:
					levelData										= levelType002.LevelType030();
					break;

				case 31:
					levelData										= levelType002.LevelType031();
					break;

				case 32:
					levelData										= levelType002.LevelType032();
					break;

				case 33:
					levelData										= levelType002.LevelType033();
					break;

				case 34:
					levelData										= levelType002.LevelType034();
					break;

				case 35:
					levelData										= levelType002.LevelType035();
					break;

				case 36:
					levelData										= levelType002.LevelType036();
					break;

				case 37:
					levelData										= levelType002.LevelType037();
					break;

				case 38:
					levelData										= levelType002.LevelType038();
					break;

				case 39:
					levelData										= levelType002.LevelType039();
					break;

				case 40:
					levelData										= levelType003.LevelType040();
					break;
					
				case 41:
					levelData										= levelType003.LevelType041();
					break;
					
				case 42:
					levelData										= levelType003.LevelType042();
					break;
					
				case 43:
					levelData										= levelType003.LevelType043();
					break;
				
				case 44:
					levelData										= levelType003.LevelType044();
					break;

				case 45:
					levelData										= levelType003.LevelType045();
					break;

				case 46:
					levelData										= levelType003.LevelType046();
					break;

				case 47:
					levelData										= levelType003.LevelType047();
					break;

				case 48:
					levelData										= levelType003.LevelType048();
					break;

				case 49:
					levelData										= levelType003.LevelType049();
					break;

				case 50:
					levelData										= levelType003.LevelType050();
					break;

				case 51:
					levelData										= levelType003.LevelType051();
					break;

				case 52:
					levelData										= levelType003.LevelType052();
					break;

				// Levels 53 through 65 come from MyLevelType004, matching RoadRage065.
				case 53:
					levelData										= levelType004.LevelType053();
					break;

				case 54:
					levelData										= levelType004.LevelType054();
					break;

				case 55:
					levelData										= levelType004.LevelType055();
					break;

				case 56:
					levelData										= levelType004.LevelType056();
					break;

				case 57:
					levelData										= levelType004.LevelType057();
					break;

				case 58:
					levelData										= levelType004.LevelType058();
					break;

				case 59:
					levelData										= levelType004.LevelType059();
					break;

				case 60:
					levelData										= levelType004.LevelType060();
					break;

				case 61:
					levelData										= levelType004.LevelType061();
					break;

				case 62:
					levelData										= levelType004.LevelType062();
					break;

				case 63:
					levelData										= levelType004.LevelType063();
					break;

				case 64:
					levelData										= levelType004.LevelType064();
					break;

				case 65:
					levelData										= levelType004.LevelType065();
					break;

				// Levels 66 through 78 come from MyLevelType005, the last holder.
				case 66:
					levelData										= levelType005.LevelType066();
					break;

				case 67:
					levelData										= levelType005.LevelType067();
					break;

				case 68:
					levelData										= levelType005.LevelType068();
					break;

				case 69:
					levelData										= levelType005.LevelType069();
					break;

				case 70:
					levelData										= levelType005.LevelType070();
					break;

				case 71:
					levelData										= levelType005.LevelType071();
					break;

				case 72:
					levelData										= levelType005.LevelType072();
					break;

				case 73:
					levelData										= levelType005.LevelType073();
					break;

				case 74:
					levelData										= levelType005.LevelType074();
					break;

				case 75:
					levelData										= levelType005.LevelType075();
					break;

				case 76:
					levelData										= levelType005.LevelType076();
					break;

				case 77:
					levelData										= levelType005.LevelType077();
					break;

				// Level 78 is the highest number handled; it and RoadRage078 both come from
				// MyLevelType005.
				case 78:
					levelData										= levelType005.LevelType078();
					break;

				// Numbers outside 1 to 78 land here and leave the fallback object unchanged.
				default:
					break;
			}

			return levelData;
		}
		
		// Cast Variables
		private static T Cast<T>(object obj, T type)
		{
			// The second argument only lets the compiler infer T and its value is never read; the
			// cast throws InvalidCastException when obj holds a different type, and a null obj
			// fails when T is a value type.
			return (T)obj;
		}
	}
}
