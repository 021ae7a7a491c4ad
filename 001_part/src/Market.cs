/*
 * Serializable enum of five markets, explicitly numbered zero through four.
 */
using System;

[Serializable]
public enum Market {
	APP_STORE = 0,
	KT = 1,
	SKT = 2,
	LGT = 3,
	AND_MARKET = 4,
}
