public class UserDefine 
{
    public enum AchievementGroup
    {
        NONE,
        STORY,
        PROGRESS,
        ACHIEVEMENT
    }

    public enum AchievementType
    {
        NONE = 0,
        HEROPOWERUP=1,//ながり確認おすみ
        HEROEVOLUTION = 2, //ながり確認おすみ
        EQUIPUPGRADE, //ながり確認おすみ
        MAXDAMAGE,//ながり確認おすみ
        TOTALCOMBO,//ながり確認おすみ
        MONSTERKILL, //ながり確認おすみ
        CHAPTERCLEAR, //ながり確認おすみ
        HEROCOLLECTION, //ながり確認おすみ
        HEROGET, //ながり確認おすみ５　ヒロ７
        KILLMONSTERLIST, //ながり確認おすみ
        STAGERATE3,    //ながり確認おすみ
        HEROEVOLUTION2, //ながり確認おすみ
        HEROEVOLUTION3,//ながり確認おすみ
        HEROEVOLUTION4, //ながり確認おすみ
        HEROEVOLUTION5, //ながり確認おすみ
        BAGSLOTBUY, //ながり確認おすみ
        EQUIPSLOTBUY,//ながり確認おすみ
        DIAMONDBUY, //ながり確認おすみ
        MONEYBUY, //ながり確認おすみ
        MERCHANTBUY, //ながり確認おすみ
        ENERGYBUY, //ながり確認おすみ
        CANDYBUY, //ながり確認おすみ
        PVPBUY, //ながり確認おすみ
        GUILDBUY, //ながり確認おすみ
        MYSTERYBAGTICKETUSE, //ながり確認おすみ
        EXPLORER,//ながり確認おすみ
        CONEXPLORER,//ながり確認おすみ
        DRAWRARITY1, //ながり確認おすみ
        DRAWRARITY2, //ながり確認おすみ
        DRAWRARITY3, //ながり確認おすみ
        DRAWRARITY4, //ながり確認おすみ
        DRAWRARITY5, //ながり確認おすみ
        BATTLE, //ながり確認おすみ
        MOVE, //ながり確認おすみ
        ELEMENTUSE1, //ながり確認おすみ
        ELEMENTUSE2, //ながり確認おすみ
        ELEMENTUSE3, //ながり確認おすみ
        ELEMENTUSE4, //ながり確認おすみ
        ELEMENTUSE5, //ながり確認おすみ
        TYPEUSE1, //ながり確認おすみ
        TYPEUSE2, //ながり確認おすみ
        TYPEUSE3, //ながり確認おすみ
        ELEMENTKILL1,//ながり確認おすみ
        ELEMENTKILL2, //ながり確認おすみ
        ELEMENTKILL3,//ながり確認おすみ
        ELEMENTKILL4,//ながり確認おすみ
        ELEMENTKILL5, //ながり確認おすみ
        LANDONCIRCLE1,//ながり確認おすみ
        LANDONCIRCLE2,//ながり確認おすみ
        LANDONCIRCLE3,//ながり確認おすみ
        LANDONCIRCLE4,//ながり確認おすみ
        LANDONCIRCLE5,//ながり確認おすみ
        LANDONCIRCLE6,//ながり確認おすみ
        CLEANFLOWER,//ながり確認おすみ
        CLEANBUG,//ながり確認おすみ
        PERFECTLAND,//ながり確認おすみ
        PERFECTMELEE,//ながり確認おすみ　（道どおりで消してないばあいは記録されない
        PERFECTRANGE,//ながり確認おすみ　（道どおりで消してないばあいは記録されない
        SKILLUSE,//ながり確認おすみ
        MAXMOVECOMBO,//ながり確認おすみ
        TEAMBONUS,//ながり確認おすみ
        PERFECTPASS,//ながり確認おすみ（討伐クエストでは記録されないけど、バトルはいるかな…
        USERLEVEL,//ながり確認おすみ
        MONEY, //ながり確認おすみ n/a
        FRIEND, //ながり確認おすみ　n/a
        LINKAGE,//ながり確認おすみ
        TOTALHERO,//ながり確認おすみ
        HEROELEMENT1, //ながり確認おすみ
        HEROELEMENT2, //ながり確認おすみ
        HEROELEMENT3, //ながり確認おすみ
        HEROELEMENT4,//ながり確認おすみ
        HEROELEMENT5, //ながり確認おすみ
        HEROTYPE1, //ながり確認おすみ
        HEROTYPE2,//ながり確認おすみ
        HEROTYPE3, //ながり確認おすみ
        HERORARITY1, //ながり確認おすみ
        HERORARITY2, //ながり確認おすみ
        HERORARITY3,//ながり確認おすみ
        HERORARITY4, //ながり確認おすみ
        HERORARITY5, //ながり確認おすみ
        HEROBOOST, //ながり確認おすみ
        DIAMONDUSE, //ながり確認おすみ
        MONEYUSE,//ながり確認おすみ
        CANDYUSE, //ながり確認おすみ
        PALUSE, //ながり確認おすみ
        PVPUSE,//ながり確認おすみ
        GUILDUSE, //ながり確認おすみ
        MAXCONTINUE,//ながり確認おすみ
        GREATLAND,//ながり確認おすみ
        PALDRAW,//ながり確認おすみ
        DIAMONDDRAW, //ながり確認おすみ
        DIAMOND,  //ながり確認おすみ　n/a
        PAL,    //ながり確認おすみ n/a
        CANDY,  //ながり確認おすみ n/a
        GUILD,  //ながり確認おすみ n/a
        PVP,     //ながり確認おすみ n/a
        FULLTEAM,//ながり確認おすみ
        HEROSKILLUP,//ながり確認おすみ
        HEROPOWERUPMAX,//ながり確認おすみ
        EQUIPUPGRADEMID,//ながり確認おすみ
        EQUIPUPGRADETOP, //ながり確認おすみ
        SPECIALBUY, //ながり確認おすみ
        MAXBATTLECOMBO, //ながり確認おすみ
        LANDONCIRCLE7, //ながり確認おすみ
        LANDONCIRCLE8, //ながり確認おすみ
        LANDONCIRCLE9, //ながり確認おすみ
        CHAPTERSCLEAR,    //ながり確認おすみ
        EVENT,   //ながり確認おすみ　n/a
        NORMALRATE3, //ながり確認おすみ
        HARDRATE3,  //ながり確認おすみ
        EVENTRATE3,  //ながり確認おすみ l/a
        HEROEQUIP, //ながり確認おすみ l/a
        CONLOGINDAY,//ながり確認おすみ l/a
        CHAPTERSCOMPLETE,//ながり確認おすみ
        ENERGYTICKET, //ながり確認おすみ l/a
        REBIRTHTICKET,//ながり確認おすみ　n/a
        ENERGYTICKETUSE, //ながり確認おすみ
        REBIRTHTICKETUSE,//ながり確認おすみ
        EXCHANGE,//ながり確認おすみ　
        RANKING, //ながり確認おすみ　n/a
        RANKINGEVENT, //ながり確認おすみ　l/a
        BOMBTICKET,//ながり確認おすみ　
        BOMBTICKETUSE, //ながり確認おすみ
        FRIENDSLOTBUY, 
        MYSTERYBAGEQUIPTICKETUSE,
        GIFTBUY,
        GACHA,
        GACHAUSE,//ながり確認おすみ
        GACHABUY,//ながり確認おすみ
        STAGECLEAN,
        CLEANTICKET, //ながり確認おすみ　n/a
        CLEANTICKETUSE,
        TIMESTICKET,
        BATTLETICKET,
        SKILLUP, //ながり確認おすみ　n/a 
        HEROBREAK,
        EQUIPFUSE,
        EN,     //ながり確認おすみ　n/a
        SHIELD,
        MYSTERYBAGGOLDTICKETUSE,
        HUNTINGEVENT,
        GETLIKE
    }

    public enum CurrencyType
    {
        NO,
        MONEY,
        PAL,
        DIAMOND,
        CANDY,
        PVP,
        GUILD,
        EXPLORER_KEY,
        MYSTERYBAG_TICKET,
        MYSTERYBAGEQUIP_TICKET,
        ENERGY_TICKET,
        REBIRTH_TICKET,
        BOMB_TICKET,
        GACHA,
        TIMESTICKET,
        CLEANTICKET,
        DOUBLETICKET,
        SKILLUP,        
        SP,
        SHIELD,  
        HP,
        BATTLE_TICKET,
        GAME_TICKET,
        MYSTERYBAGGOLD_TICKET,

    }

    public enum GachaType
    {
        FRIENDPOINT,
        CURRENCY
    }

}
