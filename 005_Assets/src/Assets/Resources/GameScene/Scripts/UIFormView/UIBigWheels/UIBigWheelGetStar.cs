/*
 * Shakes the screen through the big-wheel main panel, but only while that panel's instance exists.
 */
using UnityEngine;

public class UIBigWheelGetStar : BaseTweenView {


     void CallShakeScreen()
    {
        if(UIBigWheelMainPanel.instance!=null)
        {
            UIBigWheelMainPanel.SharedBigWheelMain().ShakeScreen();
           
        }
        
    }

   
}
