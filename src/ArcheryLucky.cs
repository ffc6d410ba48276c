/*
 * Declares an arrow type that adds nothing to ArcheryArrow's behaviour.
 */
using UnityEngine;

public class ArcheryLucky : ArcheryArrow
{
}
