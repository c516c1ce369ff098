/*
 * Runs the day clock. Every five seconds Update delivers one more message, up to four a day, and
 * raises pending for CambiarMenuses to consume. When all four are delivered and answered, and no
 * panel or reply is open, daychange advances the day and refills matrix from the preguntas table
 * for the new day. After day seven it picks an ending from skarma and rkarma, stores it in
 * StaticEnding and loads scene 2. Days five and six switch the background music.
 */
using System.Data;
using UnityEngine;
using Mono.Data.Sqlite;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
    public Text basura;
    public Text diatexto;
    public int dia;
    public string[,] matrix;
    public int skarma;
    public int rkarma;
    /// <summary>
    /// Messages delivered but not yet opened; CambiarMenuses decrements it.
    /// </summary>
    public int pending = 0;
    /// <summary>
    /// Messages delivered today, capped at four by Update and reset by daychange.
    /// </summary>
    public int totalmsg = 0;
    /// <summary>
    /// Seconds left until the next message is delivered.
    /// </summary>
    public float dep = 5;
    private CambiarMenuses script;

    public Image red_circle_pending;
    public AudioSource bgm;
    public AudioClip epic;
    public AudioClip sad;

    // Start is called before the first frame update
    void Start()
    {
        script = GameObject.Find("GameLogic").GetComponent<CambiarMenuses>();
        // Four rows per day, five columns: id, text, day, sender, photo number.
        matrix = new string[4, 5];
        dia = 1;
        diatexto.text = dia.ToString();
        connect();
        skarma = 0;
        rkarma = 0;
    }

    private void daychange()
    {
        dia++;
        Debug.Log(skarma);
        Debug.Log(rkarma);
        if (dia == 8)
        {
            int ending;
            // A tie is checked first, so 20 and 20 gives ending 4, not 3. For example, skarma 25
            // and rkarma 30 give ending 3, -25 and -30 give 2, -5 and 10 give 1, and 10 and -5
            // give 0.
            if(skarma == rkarma) {
                ending = 4;
            }
            else
            {
                if (skarma >= 20 && rkarma >= 20)
                {
                    ending = 3;
                }
                else
                {
                    if (skarma <= -20 && rkarma <= -20)
                    {
                        ending = 2;
                    }
                    else
                    {
                        if (rkarma > skarma)
                        {
                            ending = 1;
                        }
                        else
                        {
                            ending = 0;
                        }
                    }
                }
                
            }
            StaticEnding.ending = ending;
            SceneManager.LoadScene(2);
        }
        diatexto.text = dia.ToString();
        // A fresh matrix is needed because connect writes from row 0 and replaces the previous
        // day's rows.
        matrix = new string[4,5];
        connect();
        totalmsg = 0;
        if (dia == 5) {
            bgm.Pause();
            bgm.clip = epic;
            bgm.Play();
        }
        else if (dia == 6)
        {
            bgm.Pause();
            bgm.clip = sad;
            bgm.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        basura.text = pending.ToString();
        dep -= Time.deltaTime;
        if (dep <= 0)
        {
            dep = 5;
            // After four deliveries the timer keeps resetting but adds nothing until daychange
            // clears totalmsg.
            if(totalmsg < 4)
            {
                pending++;
                red_circle_pending.gameObject.SetActive(true);
                totalmsg++;
            }
        }
        if (totalmsg == 4 && pending == 0 && !script.panelmsg.activeSelf && !script.responding) {
            daychange();
        }
    }

    private void connect()
    {
        string connectionString = "URI=file:" + Application.dataPath + "/database.db";
        IDbConnection dbconex = new
        SqliteConnection(connectionString);
        dbconex.Open();

        IDbCommand command = dbconex.CreateCommand();
        string query = "SELECT * FROM preguntas WHERE dia=@dia";
        command.CommandText = query;
        IDbDataParameter diaParam = command.CreateParameter();
        diaParam.ParameterName = "@dia";
        diaParam.Value = dia;
        command.Parameters.Add(diaParam);
        IDataReader reader = command.ExecuteReader();

        int iterator = 0;
        while (reader.Read())
        {
            // Every column is stored as text, so the integer columns are converted here and parsed
            // back by CambiarMenuses.
            matrix[iterator, 0] = reader.GetInt32(0).ToString();
            matrix[iterator, 1] = reader.GetString(1);
            matrix[iterator, 2] = reader.GetInt32(2).ToString();
            matrix[iterator, 3] = reader.GetString(3);
            matrix[iterator, 4] = reader.GetInt32(4).ToString();
            iterator++;
        }

        reader.Close();
        reader = null;
        command.Dispose();
        command = null;
        dbconex.Close();
        dbconex = null;

    }
}
