/*
 * Contract for types that produce their own JSON text through ToJSON.
 */
using UnityEngine;
using System;

public interface IJSONEncodeable
{
     String ToJSON();
}
