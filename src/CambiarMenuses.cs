/*
 * Drives the message screen. readquestion takes one of GameLogic's pending messages and shows its
 * text from logic.matrix row arrayindex. It loads that question's two replies and their karma from
 * the respuestas table, and attaches a photo when the row names one. answer adds the chosen
 * reply's karma to skarma or rkarma, depending on the sender, and moves to the next row. It then
 * calls readquestion straight away, so queued messages show one after another. The panel methods
 * switch which of the message, gallery, big-image and agenda panels is visible.
 */
using System.Data;
using UnityEngine;
using Mono.Data.Sqlite;
using UnityEngine.UI;

public class CambiarMenuses : MonoBehaviour {
    public Text pregunta;
    public Text answ1;

    public Text answ2;

    private GameLogic logic;
    public GameObject panelmsg;

    public GameObject panelgaleria;
    public GameObject panel_big_image;

    /// <summary>
    /// Karma of the first and second reply shown, kept until answer adds one of them to a total.
    /// </summary>
    public int karma1;
    public int karma2;

    /// <summary>
    /// Next free slot in botonesgaleria; photos fill the gallery buttons in the order they arrive.
    /// </summary>
    public int nextfoto;
    public Sprite[] fotos;
    public Sprite sonichuavatar;
    public Sprite rosechuavatar;

    private AudioSource sound;

    public Button[] botonesgaleria;

    public Button bigimage;

    /// <summary>
    /// True from showing a question until it is answered; GameLogic will not end the day while this
    /// is set.
    /// </summary>
    public bool responding;

    /// <summary>
    /// Row of the current question in logic.matrix, range 0 to 3; wraps to 0 after the fourth
    /// reply so a new day starts at row 0.
    /// </summary>
    public int arrayindex;
    public Image image_avatar;
    public Text text_avatar;
    public Image exclamation_mark;

    public GameObject panel_agenda;


    void Start()
    {
        arrayindex = 0;
        responding = false;
        nextfoto = 0;
        // Both GameLogic and the AudioSource are looked up once here, so every button handler
        // depends on Start having run.
        logic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        sound = GameObject.Find("GameLogic").GetComponent<AudioSource>();
    }

    void Update()
    {
    }

    /// <summary>
    /// i is the 1-based photo number read from matrix column 4 as text, so "3" shows fotos[2]; the
    /// exclamation mark stays on until galeria hides it.
    /// </summary>
    public void readfoto(string i)
    {
        Debug.Log(botonesgaleria[nextfoto]);
        botonesgaleria[nextfoto].GetComponent<Image>().sprite = fotos[int.Parse(i) - 1];
        botonesgaleria[nextfoto].gameObject.SetActive(true);
        nextfoto++;
        exclamation_mark.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike readfoto, i here is already a 0-based index into fotos.
    /// </summary>
    public void big_image(int i)
    {
        bigimage.GetComponent<Image>().sprite = fotos[i];
        panel_agenda.SetActive(false);
        panel_big_image.SetActive(true);
        panelgaleria.SetActive(false);
    }

    public void readquestion()
    {
        panel_big_image.SetActive(false);
        panel_agenda.SetActive(false);
        sound.Play();
        panelgaleria.SetActive(false);
        // A new message starts only when none is being answered, one is pending and the panel is
        // hidden. If one is already being answered, the panel is only shown again, for example
        // after leaving the gallery.
        if (!responding && logic.pending > 0 && !panelmsg.activeSelf)
        {
            responding = true;
            panelmsg.SetActive(true);
            logic.pending--;
            if (logic.pending == 0)
                logic.red_circle_pending.gameObject.SetActive(false);
            pregunta.text = logic.matrix[arrayindex, 1];
            Debug.Log(logic.matrix[arrayindex, 4]);
            // "-1" in the photo column means the question carries no photo.
            if(logic.matrix[arrayindex, 4] != "-1")
                readfoto(logic.matrix[arrayindex, 4]);

            /****COSAS DE CONECTE********/
            string connectionString = "URI=file:" + Application.dataPath + "/database.db";
            IDbConnection dbconex = new
            SqliteConnection(connectionString);
            dbconex.Open();

            IDbCommand command = dbconex.CreateCommand();
            string query = "SELECT * FROM respuestas WHERE idp=@idp";
            command.CommandText = query;
            IDbDataParameter idpParam = command.CreateParameter();
            idpParam.ParameterName = "@idp";
            // Column 0 of the matrix row is the question id, stored as text by GameLogic and
            // parsed back here.
            idpParam.Value = int.Parse(logic.matrix[arrayindex, 0]);
            command.Parameters.Add(idpParam);
            IDataReader reader = command.ExecuteReader();

            // The first two rows returned are taken as replies one and two, with column 2 as text
            // and column 3 as karma. The query has no ORDER BY, so their order is whatever SQLite
            // returns.
            reader.Read();
            answ1.text = reader.GetString(2);
            karma1 = reader.GetInt32(3);

            reader.Read();
            answ2.text = reader.GetString(2);
            karma2 = reader.GetInt32(3);

            if (logic.matrix[arrayindex, 3] == "Sonichu")
            {
                image_avatar.sprite = sonichuavatar;
                text_avatar.text = "Sonichu";
            }
            else {
                image_avatar.sprite = rosechuavatar;
                text_avatar.text = "Rosechu";
            }

            reader.Close();
            reader = null;
            command.Dispose();
            command = null;
            dbconex.Close();
            dbconex = null;
            /****COSAS DE CONECTE********/
        }
        else if(responding)
            panelmsg.SetActive(true);
    }
    public void open_agenda()
    {
        panelmsg.SetActive(false);
        panel_big_image.SetActive(false);
        panelgaleria.SetActive(false);
        panel_agenda.SetActive(true);
    }
    public void answer(int i)
    {
        // Column 3 holds the sender, which decides whether the karma goes to skarma or to rkarma.
        string target = logic.matrix[arrayindex, 3];
        sound.Play();
        if (i == 0)
        {
            if(target == "Sonichu")
                logic.skarma += karma1;
            else
                logic.rkarma += karma1;
        }
        else
        {
            if(target == "Sonichu")
                logic.skarma += karma2;
            else
                logic.rkarma += karma2;
        }
        panelmsg.SetActive(false);
        // Clearing responding before readquestion lets it open the next pending message at once.
        // With none pending, the panel stays hidden, which lets GameLogic end the day.
        responding = false;
        arrayindex++;
        if (arrayindex == 4)
            arrayindex = 0;
        readquestion();
    }

    public void galeria()
    {
        panel_big_image.SetActive(false);
        panel_agenda.SetActive(false);
        sound.Play();
        panelmsg.SetActive(false);
        panelgaleria.SetActive(true);
        exclamation_mark.gameObject.SetActive(false);
    }
}
