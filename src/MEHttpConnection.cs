using UnityEngine;

//! One server command: its state, the answer's body and the transport error (see MEServerDialog)
public class MEHttpConnection
{
	public MEHTTP_STATE_t connexionState = MEHTTP_STATE_t.NONE;
	public string m_result = string.Empty;		//! body of the answer
	public string connexionError = string.Empty;	//! transport error, empty when DONE
}
