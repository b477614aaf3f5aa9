using UnityEngine;

//Delegate du callback quand une ressource a fini d'etre chargé.
public delegate void CallBackLoad( ObjectLoader obj );
