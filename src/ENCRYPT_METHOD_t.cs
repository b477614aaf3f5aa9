/*
 * Three cipher choices: DES is explicitly 0, TRIPLE_DES is 1, AES is 2.
 */
using UnityEngine;

public enum ENCRYPT_METHOD_t {
	
	DES = 0,
	TRIPLE_DES,
	AES
}
