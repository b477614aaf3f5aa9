/*
 * Three outcomes, with NOERROR last at 2 rather than at 0.
 */
using UnityEngine;

public enum MEMovieError
{
	FILENOTFOUND,
	ERRORATPLAY,
	NOERROR
}
