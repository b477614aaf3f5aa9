using UnityEngine;
using System;

/// <summary>
/// Callbacks an object receives while it is being picked with the pointer.
/// </summary>
public interface IPickingState
{
       /// <summary>
       /// The object is Hover
       /// </summary>
	void Hover();
      /// <summary>
      /// The mouse is IN
      /// </summary>
	void IsIn();
      /// <summary>
      /// The mouse is OUT
      /// </summary>
	void IsOut();
      /// <summary>
      /// Triggers When the picking Action is Pressed.
      /// </summary>
	void ActionPressed();
      /// <summary>
      /// Triggers When the picking Action was Released.
      /// </summary>
        void ActionReleased();
       /// <summary>
       /// Triggers on frame when the Mouse is Moving over us.
       /// </summary>
	void MouseMoving();

      /**
       * Check if we could change, if true the change will be made.
       */

      /// <summary>
      /// Returns TRUE id the ObjectPicking can change his IPickingState.
      /// </summary>
      bool CanChange();
}
