/*
 * Inspector buttons for exercising save storage under one fixed key. Test loads the stored
 * TestClass, or creates a default one and saves it when the key is absent, and then logs its
 * fields. DelKeyTest removes the key, so the next Test creates and saves a default again.
 */
using BayatGames.SaveGamePro;
using Sirenix.OdinInspector;
using UnityEngine;

public class TestSaveGame : MonoBehaviour
{
    const string KEY_TEST = "KeyTest";

    [Button]
    public void Test()
    {
        TestClass data;
        if(!SaveGame.Exists(KEY_TEST))
        {
            data = new TestClass();
            BayatGames.SaveGamePro.SaveGame.Save<TestClass>(KEY_TEST, data);
        }
        else{
            data = BayatGames.SaveGamePro.SaveGame.Load<TestClass>(KEY_TEST);
        }
        War.Logger.Log(data.ToString());

    }

    [Button]
    public void DelKeyTest()
    {
        BayatGames.SaveGamePro.SaveGame.Delete(KEY_TEST);
    }


    class TestClass
    {
        public int integerA = 0;
        public float floatB = 0;
        public bool booleanC = false;
        public bool booleanC2 = true;
        public string stringD;
        public string stringD2;

        /// <summary>
        /// The constructor overrides the initializers above, except booleanC2, which stays true.
        /// </summary>
        public TestClass()
        {
            integerA = 1;
            floatB = 1f;
            booleanC = true;
            stringD = "thisIsString";
            stringD2 = "AnotherString";
        }

        public override string ToString()
        {
            return $"intA: {integerA}|floatB: {floatB}|booleanC: {booleanC}|booleanC2: {booleanC2}|stringD: {stringD}|stringD2: {stringD2}";
        }
    }
}
