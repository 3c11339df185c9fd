/*
 * Each public method puts a sample text into one string field, clears the other field, records the
 * choice in useRegular and logs the text; Start does nothing.
 */
using UnityEngine;

public class ObscuredStringTest : MonoBehaviour
{
    internal string cleanString;
    internal string obscuredString;
    internal bool useRegular;
    
    void Start()
    {
    }

    public void UseObscured()
    {
        useRegular = false;
              
        obscuredString = "Hey, you can't change me in memory!";      
        cleanString = string.Empty;

        Debug.Log("Try to change this string in memory:\n" + obscuredString);
    }

    public void UseRegular()
    {
        useRegular = true;

        cleanString = "Hey, you can easily change me in memory!";      
        obscuredString = string.Empty;

        Debug.Log("Try to change this string in memory:\n" + cleanString);
    }
}
