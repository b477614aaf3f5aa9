/*
 * Eight playback statuses with implicit values 0 to 7, EMPTY first and ERROR last.
 */
using UnityEngine;

public enum MEMovieStatus
{
	EMPTY,
	LOADING,
	READY,
	PLAYING,
	PAUSED,
	STOPPED,
	FINISHED,
	ERROR
}
