/*
 * Three hash choices with implicit values 0 to 2: MD5, SHA256, then SHA512.
 */
using UnityEngine;

public enum HASH_METHOD_t {
	
  MD5,
  SHA256,
  SHA512
}
