public enum SpeedUpType{
	NONE,
	SPEEDUP,//加速模式
	VERSUS_START,
	SHIFT//炫酷加速模式

}
