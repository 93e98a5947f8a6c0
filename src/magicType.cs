/*
 * Lists the magic elements an attack or an enemy immunity can have, plus none.
 */
using UnityEngine;

public enum magicType{airMagic, fireMagic, earthMagic, iceMagic,none}
