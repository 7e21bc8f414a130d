/*
 * Holds the game's challenge, mission and achievement definitions as static string tables, each
 * paired with a count field. Every entry packs a 1-based id, display text and reward into one
 * dash-separated string, so any reader must split it to use the parts.
 */
using UnityEngine;


public partial class TASKSDATA
{    
    /// <summary>
    /// Challenge text marks line breaks with '/' rather than the embedded newlines used in MDATA.
    /// </summary>
    public class ChallengesData
    {
        /// <summary>
        /// Must match CDATA length; ids are 1-based.
        /// </summary>
        public static int nChallenges = 5;
        /// <summary>
        /// Each entry's shape is id, text, reward separated by '-', with '/' used inside the text.
        /// </summary>
        public static string[] CDATA = { "1-Recorre 3000 /metros en un dia-180", "2-Pierde 5 veces /estrellandote contra /camiones azules-200", "3-Comparte el video /de tu carrera /con Everyplay-200",
		 "4-Empieza un torneo-600", "5-Choca 5 trollies-300"};
    }

    public class MissionsData
    {
        /// <summary>
        /// Must match MDATA length; LoadMissions also needs at least three.
        /// </summary>
        public static int nMissions = 20;
        /// <summary>
        /// Entries sit in id order, so entry i has id i+1. No text contains '-', so splitting on
        /// '-' gives exactly three parts; for example, entry 3 yields id 3, its text and reward
        /// 100.
        /// </summary>
        public static string[] MDATA = {"1-Choca con 1 carro\n verde en la misma sesion-60", "2-Choca con 3 camiones \n de 'delivery'.-100", "3-Recoge 3000 bananas-100", "4-Atropeya mas de 5 vacas \n en la misma sesion-100", 
            "5-Recoge 15 super bananas \nin en uan sola carrera-200", "6-Recoge 3 super bananas \n usando el poder de estirar.-60", "7-Juega durante 4 minutos\n sin perder.-600",
            "8-Mejora el turbo \n al nivel 3-2500", "9-Supera 5 obstaculos \n por encima sin \n perder vida.-200", "10-Mejora el horn \n al nivel 3-2500",
            "11-Supera 4 obstaculos \n aplanandote \n sin perder vida.-150", "12-Estirate 20 veces seguidas.-300", "13-Realiza 5 giros \n sin perder.-200",
            "14-Gira a la izquierda y \n a la derecha en \n la misma carrera.-50", "15-Utiliza todos los powerups en\n en una misma carrera.-3000",
            "16-Ejecuta las todas las \n transformaciones en el \n mismo recorrido.-50", "17-Recorre 3000 metros sin \n usar las cargas.-300", "18-Supera 6 obstaculos \n por debajo en el mismo \n recorrido.-150",
            "19-Acumula 500 metros sin \n recoger bananas.-1000", "20-Mejora el ghost \n al level 5.-3000"};
    }

    public class AchievementData {
        /// <summary>
        /// Must match ADATA length.
        /// </summary>
        public static int nAchievements = 6;
        /// <summary>
        /// Same id-text-reward layout, with ids 1 to 6 in order; this text is single-line, with no
        /// '/' or newline breaks.
        /// </summary>
        public static string[] ADATA = { "1-Mi primera compra!-200", "2-Publica en Facebook!-200", "3-Descubre quien desarrollo este juego.-150",
        "4-Publica en Twitter!-200", "5-Comparte tu puntaje!-500", "6-Invita un amigo!-700"};

    }
}
