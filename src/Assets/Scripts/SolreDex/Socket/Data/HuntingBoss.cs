/*
 * Serializable hunting-boss record that extends stage data with monster, timing and cooldown
 * fields. The cooldown-end and dismissal times arrive as strings and are parsed on first read into
 * cached DateTime values.
 */
using System;

namespace SolreDex.Socket.Data
{
    [Serializable]
    public class HuntingBoss : StageStaticInfo {
        public int stageMonsterID;  // 如果10个boss由5类怪物组成，那么stageMonsterID代表的是这5类怪物中的每一个
        public object chance;
        [UnityEngine.SerializeField]
        public DateTime hardAppearDate;
        public int appearPeriod;  // 持续时间（单位小时）
        public int cdPeriod;  // 冷却时间（单位小时）
        public string cdDate;   // 10个boss都被打败后，冷却结束时间
        public string dismissDate;  // 已经开打的boss，消失时间
        /// <summary>
        /// DateTime.MinValue marks "not yet parsed", so a string that parses to MinValue is parsed
        /// again on every read.
        /// </summary>
        DateTime __cdDateTime = DateTime.MinValue;
        DateTime __dismissDateTime = DateTime.MinValue;
        /// <summary>
        /// The value is parsed only on the first read, so assigning cdDate later leaves the cached
        /// value in place; dismissDateTime works the same way.
        /// </summary>
        public DateTime cdDateTime { get { if (__cdDateTime == DateTime.MinValue) __cdDateTime = cdDate.ToDateTime(); return __cdDateTime; } }
        public DateTime dismissDateTime { get { if (__dismissDateTime == DateTime.MinValue) __dismissDateTime = dismissDate.ToDateTime(); return __dismissDateTime; } }

        /// <summary>
        /// Stage data comes from cloneData2 through the base constructor and boss fields come from
        /// cloneData. stageID is then overwritten from cloneData. The parse caches are not copied,
        /// so the clone parses its own strings again.
        /// </summary>
        public HuntingBoss(HuntingBoss cloneData, StageStaticInfo cloneData2):base(cloneData2)
        {
            stageID = cloneData.stageID;
            stageMonsterID = cloneData.stageMonsterID;
            chance = cloneData.chance;
            hardAppearDate = cloneData.hardAppearDate;
            appearPeriod = cloneData.appearPeriod;
            cdPeriod = cloneData.cdPeriod;
            cdDate = cloneData.cdDate;
            dismissDate = cloneData.dismissDate;
        }

        /// <summary>
        /// Performs the same copy, but both stage and boss data come from one source; chance is
        /// copied as a reference.
        /// </summary>
        public HuntingBoss(HuntingBoss cloneData) : base(cloneData)
        {
            stageID = cloneData.stageID;
            stageMonsterID = cloneData.stageMonsterID;
            chance = cloneData.chance;
            hardAppearDate = cloneData.hardAppearDate;
            appearPeriod = cloneData.appearPeriod;
            cdPeriod = cloneData.cdPeriod;
            cdDate = cloneData.cdDate;
            dismissDate = cloneData.dismissDate;
        }
    }
}
