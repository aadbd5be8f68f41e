using System;
using System.Collections;
using System.Linq;
using System.IO.IsolatedStorage;

namespace ClusterStorm
{
	/// <summary>
	/// Script Engine for Scripts has
	///     - 0 or more GameSetting Commands for default settings
	///     - 0 or more ScriptCmdAdds for adding items to the game
	///     - 0 or more ScriptCmdModSetting for modifying game settings
	///     - The Script is assuemd to be seq ordered in Score and the player only moves
	///       up through the game
	/// </summary>
	public class ScriptEngine
	{
		private ScriptPackage _scriptpkg;
		private int _scriptptr; // Pointer to current instructions in the scripts

		public void Initilize(MyGameData.GameMode gm)
		{
			_scriptptr = 0;
			_scriptpkg = new ScriptPackage();
			switch (gm)
			{
				case MyGameData.GameMode.Classic:
					_scriptpkg.BuildClassicScript();
					break;
				case MyGameData.GameMode.Arcade:
					_scriptpkg.BuildArcadeScript();
					break;
				case MyGameData.GameMode.Survival:
					_scriptpkg.BuildSurvivalScript();
					break;
				case MyGameData.GameMode.Bomber:
					_scriptpkg.BuildBomberScript();
					break;
			}
			// Consumes the leading commands with Spawn 0, so later GetScripts calls start after
			// them.
			AdvanceScript();
		}

		// Passed a game setting command and it returns its value. Usually at the start of a game
		// Returns zero if cannot find it.
		public int GetGameSetting(Command cmd)
		{
			// Scans the whole script regardless of _scriptptr, so settings stay readable after
			// being consumed. The first match wins.
			for (int i = 0; i < _scriptpkg.Script.Count; i++)
			{
				ScriptCommand cmdstruct = (ScriptCommand)_scriptpkg.Script[i];
				if ((cmdstruct.Cmd == Command.GameSetting) && (cmdstruct.Param1 == cmd))
					return cmdstruct.Param2;
			}
			return 0;
		}

		/// <summary>
		/// Returns the consecutive commands at the pointer whose Spawn equals Score exactly and
		/// moves past them. The pointer never moves back, so each command is handed out once.
		/// </summary>
		public ArrayList GetScripts(int Score)
		{
			ArrayList a=new ArrayList();
			ScriptCommand cs;
			do
			{
				cs = new ScriptCommand(); // Fix for script looping error
				if (_scriptptr < _scriptpkg.Script.Count)
				{
					cs=(ScriptCommand)_scriptpkg.Script[_scriptptr];
					if (cs.Spawn == Score)
					{
						a.Add(cs);
						_scriptptr++;
					}
				}
			} while ((cs.Spawn==Score)&&(_scriptptr<_scriptpkg.Script.Count-1));
			return a;
		}

		public void AdvanceScript()
		{
			GetScripts(0);
		}
	}
}
