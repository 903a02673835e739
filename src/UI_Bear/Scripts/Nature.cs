/// <summary>
/// Applies elemental matchups to damage: advantaged pairs multiply it by 1.5 and disadvantaged
/// pairs by 0.5. The pair can come either from two Element values or from the element fields of two
/// BattleObjects. getIsEffectDamage classifies the same pairs as 1, -1 or 0 without touching any
/// damage value. All three methods repeat the same pair table, so a change to a matchup must be
/// made in each of them.
/// </summary>
public class Nature {
    /// <summary>
    /// COUNT is the last member, so its value, 7, equals the number of members before it. NO,
    /// AllElement and COUNT appear in no pair below, so they leave damage unchanged.
    /// </summary>
    public enum Element
    {
        NO,
        WATER,
        FIRE,
        WOOD,
        LIGHT,
        DARK,
        AllElement,
        COUNT
    }
    /// <summary>
    /// Static result slot for getIsEffectDamage; each call resets it to 0 first, so no earlier
    /// result carries over.
    /// </summary>
    static int isEffectDamage = 0;
    /// <summary>
    /// The checks are separate ifs, but each tests a distinct ordered pair, so at most one applies.
    /// Fire, wood and water form a cycle: the attacker that is ahead gets 1.5x, and the reverse
    /// direction gets 0.5x. Light and dark get 1.5x against each other, with no reduced case. For
    /// example, 100 FIRE into WOOD gives 150, 100 FIRE into WATER gives 50, and 100 WATER into
    /// WATER stays 100.
    /// </summary>
    public static float elementEffectDamage(Element fromElement, Element toElement, float damage)
    {
        if(fromElement == Element.DARK && toElement == Element.LIGHT){
            damage = ElementIncreaseDamage(damage);
        }
        if (fromElement == Element.LIGHT && toElement == Element.DARK)
        {
            damage = ElementIncreaseDamage(damage);
        }
		if(fromElement == Element.FIRE && toElement == Element.WOOD)
		{
			damage = ElementIncreaseDamage(damage);
		}
		
		if(fromElement == Element.WOOD && toElement == Element.WATER)
		{
			damage = ElementIncreaseDamage(damage);
		}	
		
		if(fromElement == Element.WATER && toElement == Element.FIRE)
		{
			damage = ElementIncreaseDamage(damage);
		}
		if(fromElement == Element.FIRE && toElement == Element.WATER)
		{
			damage = ElementDecreaseDamage(damage);
		}
		
		if(fromElement == Element.WOOD && toElement == Element.FIRE)
		{
			damage = ElementDecreaseDamage(damage);
		}
		
		if(fromElement == Element.WATER && toElement == Element.WOOD)
		{
			damage = ElementDecreaseDamage(damage);
		}		

        return damage;
    }
    /// <summary>
    /// Uses the same table as elementEffectDamage, read from each object's element. Both objects
    /// must be non-null, because every check reads their element.
    /// </summary>
    public static float ElementEffectDamage(BattleObject source,BattleObject target, float damage)
    {
        if (source.element == Element.DARK && target.element == Element.LIGHT)
        {
            damage = ElementIncreaseDamage(damage);
        }
        if (source.element == Element.LIGHT && target.element == Element.DARK)
        {
            damage = ElementIncreaseDamage(damage);
        }
        if (source.element == Element.FIRE && target.element == Element.WOOD)
        {
            damage = ElementIncreaseDamage(damage);
        }

        if (source.element == Element.WOOD && target.element == Element.WATER)
        {
            damage = ElementIncreaseDamage(damage);
        }

        if (source.element == Element.WATER && target.element == Element.FIRE)
        {
            damage = ElementIncreaseDamage(damage);
        }
        if (source.element == Element.FIRE && target.element == Element.WATER)
        {
            damage = ElementDecreaseDamage(damage);
        }

        if (source.element == Element.WOOD && target.element == Element.FIRE)
        {
            damage = ElementDecreaseDamage(damage);
        }

        if (source.element == Element.WATER && target.element == Element.WOOD)
        {
            damage = ElementDecreaseDamage(damage);
        }

        return damage;
    }
    private static float ElementIncreaseDamage(float damage){
        float num = 1.5f;
        damage *= num;
        return damage;
    }
    private static float ElementDecreaseDamage(float damage){
        float num = 0.5f;
        damage *= num;
        return damage;
    }
    /// <summary>
    /// Returns 1 where the damage methods multiply by 1.5, -1 where they multiply by 0.5, and 0
    /// otherwise; for example, WATER to FIRE gives 1 and FIRE to WATER gives -1.
    /// </summary>
    public static int getIsEffectDamage(Element fromElement, Element toElement)
    {
        isEffectDamage = 0;
        if (fromElement == Element.DARK && toElement == Element.LIGHT)
        {
            isEffectDamage = 1;
        }
        if (fromElement == Element.LIGHT && toElement == Element.DARK)
        {
            isEffectDamage = 1;
        }
        if (fromElement == Element.FIRE && toElement == Element.WOOD)
        {
            isEffectDamage = 1;
        }

        if (fromElement == Element.WOOD && toElement == Element.WATER)
        {
            isEffectDamage = 1;
        }

        if (fromElement == Element.WATER && toElement == Element.FIRE)
        {
            isEffectDamage = 1;
        }
        if (fromElement == Element.FIRE && toElement == Element.WATER)
        {
            isEffectDamage = -1;
        }

        if (fromElement == Element.WOOD && toElement == Element.FIRE)
        {
            isEffectDamage = -1;
        }

        if (fromElement == Element.WATER && toElement == Element.WOOD)
        {
            isEffectDamage = -1;
        }

        return isEffectDamage;
    }
}
