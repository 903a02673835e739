public enum ExchangeCatagory {
	NONE,
	HERO,
	EQUIP
}
