/*
 * Serializable enum of two device kinds, pinned to explicit values zero and one.
 */
using System;

[Serializable]
public enum DeviceType {
	SMART_PHONE = 0,
	GALAXY_TAB = 1,
}
