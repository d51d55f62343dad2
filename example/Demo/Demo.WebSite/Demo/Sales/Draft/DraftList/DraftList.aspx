<%@ Page Title="DraftList" %>
