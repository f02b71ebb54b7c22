/*
 * Declares a platform type that adds nothing to basePlatform.
 */
using UnityEngine;


public class jiuyaoPlatform : basePlatform
{
}
