<%@ Page Title="OrderEdit" %>
