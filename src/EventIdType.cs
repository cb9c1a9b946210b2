/*
 * Holds the string keys of game events. Each constant's value equals its identifier, so the values
 * are all distinct and a key seen in a log maps straight back to its constant. Because the members
 * are const, C# copies each value into the reading code at compile time. Changing a value
 * therefore means recompiling every user, and a new event needs a string not already used here, or
 * two events would share one key.
 */
namespace ETHotfix
{
    /// <summary>
    /// 事件id
    /// </summary>
    public class EventIdType
    {
        /// <summary>
        /// Keys are plain strings, so a publisher or subscriber that writes the literal instead of
        /// the constant can drift out of step without any compile error.
        /// </summary>
        public const string Update = "Update";
        public const string RefreshShield = "RefreshShield";
        public const string AfterTeamReady = "AfterTeamReady";
        public const string BeforeReadyBattle = "BeforeReadyBattle";
        public const string ReadyBattle = "ReadyBattle";
        public const string StartBattle = "StartBattle";
        public const string AfterStartBattle = "AfterStartBattle";
        public const string FinishBattle = "FinishBattle";
        public const string BattleOverEvent = "BattleOverEvent";
        public const string ChapterLevel = "ChapterLevel";
        public const string ChapterPass = "ChapterPass";
        public const string ChapterPassBonus = "ChapterPassBonus";
        public const string JumpBattleDone = "JumpBattleDone";
        public const string RefreshPlayerTotalHp = "RefreshPlayerTotalHp";
        public const string RefreshEnemyTotalHp = "RefreshEnemyTotalHp";
        public const string RefreshTeamHp = "RefreshTeamHp";
        public const string UnitAllControled = "UnitAllControled";
        public const string UnitLimitControled = "UnitLimitControled";
        public const string UnitStrongControled = "UnitStrongControled";
        public const string UnitDie = "UnitDie";
        public const string AfterUnitDie = "AfterUnitDie";
        public const string DamageCount = "DamageCount";
        public const string UnitAliveState = "UnitAliveState";
        public const string RefreshArmor = "RefreshArmor";
        public const string RefreshEnemyArmor = "RefreshEnemyArmor";
        public const string RefreshVirtualHp = "RefreshVirtualHp";
        public const string RefreshBattleBuff = "RefreshBattleBuff";
        public const string RefreshSingleBuff = "RefreshSingleBuff";
        public const string Cure = "Cure";
        public const string AddNewEnemy = "AddNewEnemy";
        public const string MonsterAppear = "MonsterAppear";
        public const string SummonUnit = "SummonUnit";
        public const string SummonShareEach = "SummonShareEach";
        public const string AddBattleUpdateAction = "AddBattleUpdateAction";
        public const string RemoveBattleUpdateAction = "RemoveBattleUpdateAction";

        /// <summary>
        /// Blank lines between constants only group them visually; they have no effect on the
        /// values.
        /// </summary>
        public const string RefreshLadderSeason = "RefreshLadderSeason";

        public const string BattleTimeUpdate = "BattleTimeUpdate";

        public const string RefreshLadderJump = "RefreshLadderJump";

        public const string ExploreQuickSpeed = "ExploreQuickSpeed";

        public const string ReleaseSkill = "ReleaseSkill";

        public const string CastleDie = "CastleDie";

        public const string BossBattleTutorial = "BossBattleTutorial";

        public const string BattleUnitCheck = "BattleUnitCheck";
        public const string BattleUnitHpChangeCheck = "BattleUnitHpChangeCheck";
        public const string BattleCheckStartMainSkill = "BattleCheckStartMainSkill";
        public const string BattleCheckStartShapeSkill = "BattleCheckStartShapeSkill";
        public const string BattleCheckAfterSummon = "BattleCheckAfterSummon";
        public const string BattleCheckBeforeHeroDie = "BattleCheckBeforeHeroDie";

        public const string RefreshResistControl = "RefreshResistControl";
        public const string HeroControlResisted = "HeroControlResisted";
        public const string RefreshControlValue = "RefreshControlValue";

        /// <summary>
        /// The identifier and its value share the same spelling, so renaming one means renaming the
        /// other, along with anything that compares against the literal.
        /// </summary>
        public const string RefresThunderousMark = "RefresThunderousMark";
        public const string DailyBossCreateBox = "DailyBossCreateBox";

        public const string ReleaseElectricSkill = "ReleaseElectricSkill";
        public const string ReleaseDemigodSkill = "ReleaseDemigodSkill";
        public const string ReleaseHumanSkill = "ReleaseHumanSkill";
        public const string ReleaseDemonSkill = "ReleaseDemonSkill";
        public const string ReleaseElfSkill = "ReleaseElfSkill";
        public const string ReleaseDarkinSkill = "ReleaseDarkinSkill";
        public const string ReleaseMachinerySkill = "ReleaseMachinerySkill";
        public const string ReleaseOtherWorldSkill = "ReleaseOtherWorldSkill";
        public const string ReleaseSpiritRealmSkill = "ReleaseSpiritRealmSkill";
        public const string AfterReleasePlayerShapeSkill = "AfterReleasePlayerShapeSkill";
        public const string AfterReleasePlayerEngramForgeSkill = "AfterReleasePlayerEngramForgeSkill";
        public const string EngramForgeEnergyChanged = "EngramForgeEnergyChanged";

        public const string AfterUnitInit = "AfterUnitInit";

        public const string AfterLoadBoss = "AfterLoadBoss";

        public const string UnitAlive = "UnitAlive";

        public const string ChangeUnit = "ChangeUnit";
        
        public const string RefreshExploreTeam = "RefreshExploreTeam";

        public const string ReleaseThroneSkill = "ReleaseThroneSkill";

        public const string ReleaseDroneSkill = "ReleaseDroneSkill";

        public const string ReleaseCollectionSkill = "ReleaseCollectionSkill";

        public const string ReleaseCollectionSkillUnit = "ReleaseCollectionSkillUnit";

        public const string BeforeHeroHurtTrigger = "BeforeHeroHurtTrigger";
        public const string BattleCheckTrigger = "BattleCheckTrigger";
    }
}
