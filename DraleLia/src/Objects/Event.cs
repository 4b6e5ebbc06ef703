/*
 * Declares a handler signature for an enter-pressed event, taking a sender and event arguments.
 */
using System;

namespace DraleLia.Objects
{	    
	public delegate void EnterPressedHandler(object sender, EventArgs e); 
}
