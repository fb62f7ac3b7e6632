using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System;
using System.Text;

namespace Utility
{
	public static class UrlHelper
	{
		/// <summary>
		/// Парсит cтроку запроса и формирует из нее параметры вида ключ-значения
		/// </summary>
		/// <param name="queryStr">Строка запроса (например: method=updateData&fsid=123)</param>
		/// <returns>Спислк параметров вида ключ-значения</returns>
		public static List<KeyValuePair<string, string>> ParseQueryString(string queryStr){
			var parameters = new List<KeyValuePair<string, string>>();

			string qryStr = queryStr.TrimStart('?');
			if (!string.IsNullOrEmpty(qryStr)) {
				string[] qryParams = qryStr.Split('&');
				foreach (var qryParam in qryParams) {
					if (!string.IsNullOrEmpty(qryParam)) {
                        //Разбираем параметр
                        string[] keyValuePair = qryParam.Split('=');
                        if (keyValuePair.Length == 1)
                        {
                            parameters.Add(new KeyValuePair<string, string>(keyValuePair[0], string.Empty));
                        }
                        if (keyValuePair.Length == 2)
                        {
                            parameters.Add(new KeyValuePair<string, string>(keyValuePair[0], keyValuePair[1]));
                        }
					}
				}
			}

			return parameters;
		}

		/// <summary>
		/// Возвращает относительный урл без query-части
		/// </summary>
		/// <param name="relativeUrl">Относительный урл</param>
		public static string GetRelativeUrlWithoutQuery(string relativeUrl)
		{
			//Выделяем url без query.
			//Пример: из api/getAllOrderedWorks?method=updateData&fsid=123
			//Нужно вытащить url без query-части: api/getAllOrderedWorks

			//ищем начало строки запроса
			int startQuery = relativeUrl.IndexOf('?');
			// A '?' at index 0 is not treated as a query start, so "?a=1" is returned unchanged.
			if (startQuery > 0) // >0, т.к. ?<query> быть не может. Строки вида ?method=da&fsid=sfg нефига не относительные, по сути
			{
				//выделяем url без query до начала строки запроса
				relativeUrl = relativeUrl.Substring(0, startQuery);
			}

			return relativeUrl;
		}

		/// <summary>
		/// Возвращает query-часть из урла
		/// </summary>
		/// <param name="relativeUrl">Относительный урл</param>
		public static string GetQueryFromRelativeUrl(string relativeUrl)
		{
			//Выделяем queryString из адреса.
			//Пример: из api/getAllOrderedWorks?method=updateData&fsid=123
			//Нужно вытащить method=updateData&fsid=123

			//ищем начало строки запроса
			int startQuery = relativeUrl.IndexOf('?');
			// For "api/x?a=1&b=2" this returns "a=1&b=2". A URL with no '?', or one starting with
			// '?', yields an empty string.
			if (startQuery > 0) // >0, т.к. ?<query> быть не может. Строки вида ?method=da&fsid=sfg нефига не относительные, по сути
			{
				//выделяем строку запроса
				return relativeUrl.Remove(0, startQuery + 1);
			}

			return string.Empty;
		}

		/// <summary>
		/// Возвращает относительный урл, к ктоторому добавлены параметры в query-строке
		/// </summary>
		/// <param name="relativeUrl">Относительный урл</param>
		/// <param name="getData">Параметры, добавляемые в query-строку</param>
		public static string GetQueryWithGetParams(string relativeUrl, NameValueCollection getData)
		{
			//добавляем get данные
			//формируем query вручную, т.к. нужно будет парсить вручную его, чтобы дополнить query нужными данными
			//если разбирать new FormUrlEncodedContent(заполненный NameValueCollection), то текст query будет закодирован!! его нельзя будет собрать, чтобы в обратном порядке запустить как url и исполнить

			string result = relativeUrl;

			// The new parameters are escaped while existing ones are kept as written, so the
			// original query is not encoded a second time. Keys that repeat are appended, not
			// replaced. For example, "api/x?a=1" with {b: "c d"} becomes "api/x?a=1&b=c%20d".
			if (getData != null && getData.Count > 0)
			{
                List<KeyValuePair<string, string>> parameters = ParseQueryString(GetQueryFromRelativeUrl(relativeUrl));
                // Iterating a NameValueCollection yields its keys. A key with several values gives
                // them comma-joined through the indexer.
                foreach (var key in getData)
                {
                    string k = Uri.EscapeDataString(key.ToString());
                    string v = Uri.EscapeDataString(getData[key.ToString()] ?? string.Empty);
                    parameters.Add(new KeyValuePair<string, string>(k, v));
                }
                StringBuilder sb = new StringBuilder();
                foreach (var param in parameters)
                {
                    sb.AppendFormat("{0}={1}&", param.Key, param.Value);
                }
                // This drops the trailing '&'. The builder can only be empty here if nothing was
                // appended, which cannot happen once getData has entries.
                if (sb.Length > 0) sb.Remove(sb.Length - 1, 1); //удаляем последний амперсанд
                string query = sb.ToString();

                result = string.Format("{0}?{1}", GetRelativeUrlWithoutQuery(relativeUrl), query);
			}

			return result;
		}
	}
}
