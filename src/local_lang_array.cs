/*
 * Provides the menu and tutorial strings in English or Russian as two parallel arrays that share
 * their indices. The constructor picks one array from a language code, and getReturnArray returns
 * the string at a given index.
 */
using UnityEngine;

public class local_lang_array {

	private string[] _returnArray;
	/// <summary>
	/// Strings are looked up by position. Adding, removing or moving an entry here needs the same
	/// change at the same index of _ruArray, or every later lookup in one language shifts.
	/// </summary>
	private string[] _enArray= new string[]{"Play", "Settings", "Exit", "Back", "exit? are you sure?", "yes", "no", "Reset Records",
		"Language", "Russian", "English", "Game paused", "complete", 
		"Chapay must go upward. It seems, there is a ladder at the left. Let's come closer.",//1
		"Move the joystick to the left.",//2
		"It seems, here’s no way.  Let's bypass the tower and come to the ladder on the other hand.",//3
		"Hold the joystick right, until Chapay passes the tower.", "Excellent! The upward road is free! Let's rise as high as possible.",//4,5
		"Walk upstairs.",//6
		"There is no ladder further, but there is a pass inside the tower.  It is scary, but you need go.",//7
		"Move the joystick up.", "Two roads – two ways: how to choose the right one?",//9
		"Take a «scroll» to the right and left then.",//10
		"Here is a deadlock.",//11
		"It seems, there is a pass.",//12
		"You can take the «scroll» also up and down.",//13
		"Now Chapay knows all your command.",//14
		"We made it! The princess will sit here!", "are you sure?", //16,17
		"loading",//18
		"speed mode",//19
		"level failed",//20
		"more",
		"Again, two ways. The right choice - the key to success.",//22
		"Be careful. Chapay seen local residents.",//23
		"Who lives here? Need more information.",//24
		"Take a «scroll» down, to what's going on at the top.",//25
		"Crows don't like Chapay, and Chapay don't like crows.",//26
  		"From the crow is better to run away, or hide inside the tower.",//27
		"It seems all. We have been able to deceive the sly crow.",//28
		"Chapay's instinct suggests that the way is not right.",//29
		"But, if you don't believe, you can check",
		"normal",//31
		"turbo",//32
    "music & sound",
    "music is ",
    "sound is ",
    "on",
    "off"
	};
	/// <summary>
	/// Russian text in the same order as _enArray, matched entry by entry.
	/// </summary>
	private string[] _ruArray= new string[]{"Играть", "Настройки", "Выход", "назад", "выход? вы уверены?", "да", "нет", "сброс рекордов",
		"язык интерфейса", "русский", "английский", "игра на паузе", "завершено",
		"Чапаю нужно наверх, кажется, слева есть лестница, давайте подойдем поближе.",
		"Передвиньте джойстик влево.",
		"Кажется, тут не пройти, давайте обойдем башню и подойдем к лестнице с другой стороны.",
		"Удерживайте джойстик в положении направо, пока Чапай не обойдет башню.", "Отлично, дорога наверх чиста, давайте поднимемся как можно выше.",
		"Поднимайтесь по лестнице.",
		"Дальше лестницы нет, но есть проход внутрь башни. Хоть и страшно, но нужно идти.",
		"Передвиньте джойстик вверх.", "Две дороги – два пути, как выбрать верный?",
		"Сделайте «скроллинг» экрана вправо, а потом влево.",
		"Тут тупик.",
		"Кажется, тут есть проход.",
		"«Скроллинг» можно также делать вверх и вниз.",
		"Теперь, Чапай, знает все Ваши команды.",
		"Мы добрались! Принцесса будет сидеть тут!","вы уверены?", "загрузка", "скорость игры", "уровень провален", "еще",
	"Вновь две дороги. Верный выбор - залог успеха.", "Будте осторожны. Чапай заметил местных обитателей.", 
     	"Кто же тут живет? Нужно больше информации.",
		"Сделайте «скроллинг» вниз, чтобы увидеть что происходит выше.",
		"Воронам не нравится Чапай, а Чапаю не нравятся вороны.",
		"От ворон лучше убежать, или спрятаться внутри башни.",
		"Кажется все, нам удалось обмануть хитрых ворон.",
		"Чутье Чапая подсказывает, что путь неверный.",
		"Но, если не верите, можно проверить",
		"норма", "турбо",
	 "музыка и звуки", "музыка: ", "звуки: ", "вкл", "выкл"
	};

	public local_lang_array(string lang){
		// For any code other than the four accepted spellings, this stays an array of nulls as
		// long as the English one, so every lookup returns null.
		_returnArray = new string[_enArray.Length];
		// Only all-upper or all-lower codes match, so a mixed form such as "En" falls through.
		if(lang=="EN"||lang=="en"){
			// Assignment shares the chosen array itself rather than copying it.
			_returnArray = _enArray;			
		}
		if(lang=="RU"||lang=="ru"){
			_returnArray = _ruArray;
		}
	}
	public string getReturnArray(int num){
		// An index outside the selected array throws IndexOutOfRangeException. Index 0 is the play
		// label.
		return _returnArray[num];
	}
}
