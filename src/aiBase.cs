/*
 * Declares an empty DamageDealer subclass that ai_Tank derives from.
 */
using UnityEngine;

public class aiBase : DamageDealer {
    }
