// Movie-clip renderer (Flash-like), namespace BulkyPix.Unity (and the older MelviFen.Unity copy)
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BulkyPix.Unity
{
    public class UMovieClipElement : MonoBehaviour {
        public Color Color { get; set; }
        public bool Visible { get; set; }
        public string tagInstance;
    }
    public class UMovieClipBase : UMovieClipElement {
    }
    public class UMovieClip : UMovieClipBase {
        public int CurrentState { get; }
        public string CurrentStateName { get; }
        public int NbStates { get; }
        public string[] states;
        public UMovieClipBase FindByTag(string tag) { return null; }
        public UMovieClipBase FindVisibleByTag(string tag) { return null; }
        public UMovieClipBase[] FindAllByTag(string tag) { return null; }
        public UMovieClipLayer GetLayer(string name) { return null; }
        public void Play() {} public void Play(bool b) {}
        public void Stop() {} public void Stop(bool b) {}
        public void Rewind() {}
        public void SetState(int s) {} public void SetState(string s) {}
        public void SetAnimationTime(float t) {}
        public void SetTimeTarget(float t) {}
        public void SetWrapMode(WrapMode m) {} public void SetWrapMode(WrapMode m, bool recursive) {}
        public void SetOutlineText(bool enable, Color c, int size) {}
    }
    public class UMovieClipLayer : UMovieClip {}
    public class UMovieClipText : UMovieClipBase {
        public void SetText(string t) {}
    }
}
